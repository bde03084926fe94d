/*
 * Opens the given URL with the system handler and then quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenLinkAndQuit : MonoBehaviour
{
    public void Open(string url)
    {
        Application.OpenURL(url);
        Application.Quit();
    }
}
