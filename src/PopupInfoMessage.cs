/*
 * Shows one message at a time. ShowMessage sets the text and colour, shows it and restarts the
 * timer, and Update hides it after duration seconds visible. A call while a message is shown
 * replaces it and restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoMessage : MonoBehaviour
{
    public static PopupInfoMessage instance;
    public Text message;
    public float duration = 3f;
    float timer;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (message.gameObject.activeInHierarchy)
        {
            timer += Time.deltaTime;
            if (timer >= duration)
            {
                message.gameObject.SetActive(false);
            }
        }
    }

    public void ShowMessage(string msg, Color color)
    {
        message.text = msg;
        message.color = color;
        message.gameObject.SetActive(true);
        timer = 0f;
    }
}
