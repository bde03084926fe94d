/*
 * Turns a password into the lowercase hexadecimal MD5 digest of its UTF-8 bytes, the form
 * Authentication sends and stores.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class Encryption
{
    /// <summary>
    /// MD5 yields 16 bytes; each becomes two hex digits through "x2", giving a 32-character string.
    /// </summary>
    public static string Encrypt(string password)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        bytes = md5.ComputeHash(bytes);
        StringBuilder hex = new StringBuilder();
        foreach (byte b in bytes)
        {
            hex.Append(b.ToString("x2").ToLower());
        }
        return hex.ToString();
    }

    /// <summary>
    /// Same computation as Encrypt, but logs the digest instead of returning it.
    /// </summary>
    public static void OutputTest(string password)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] bytes = Encoding.UTF8.GetBytes(password);
        bytes = md5.ComputeHash(bytes);
        StringBuilder hex = new StringBuilder();
        foreach (byte b in bytes)
        {
            hex.Append(b.ToString("x2").ToLower());
        }
        Debug.Log("Encrypt Output Test: " + hex.ToString());
    }
}
