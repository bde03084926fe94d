/*
 * Shows timed popup messages through a persistent singleton: ShowPopup sets the text and duration,
 * and Update hides the popup once its timer reaches it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Feedback : MonoBehaviour
{
    public static Feedback instance;
    public GameObject FeedbackObj;
    public GameObject m_loadingObject;
    public Text FeedbackText;
    [HideInInspector]
    public float timer;
    [HideInInspector]
    public float hideAt;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // Sets the canvas sorting order to 2 on every frame, so the popup draws above canvases
        // with a lower order.
        this.GetComponent<Canvas>().sortingOrder = 2;
        if (FeedbackObj.activeInHierarchy)
        {
            // The timer only advances while the popup is active; ShowPopup sets it back to 0.
            timer += Time.deltaTime;
            if (timer >= hideAt)
            {
                FeedbackObj.SetActive(false);
            }
        }
    }

    public static void ShowPopup(string msg, float duration)
    {
        instance.FeedbackObj.SetActive(true);
        instance.FeedbackText.text = msg;
        instance.timer = 0f;
        instance.hideAt = duration;
    }

    public static void ClosePopup()
    {
        instance.FeedbackObj.SetActive(false);
        instance.m_loadingObject.SetActive(false);
    }
}
