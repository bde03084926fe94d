/*
 * Serializable set of four textures (head, body, hands and legs) that the Inspector edits as one
 * field.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureGroup
{
    public Texture head;
    public Texture body;
    public Texture hands;
    public Texture legs;
}
