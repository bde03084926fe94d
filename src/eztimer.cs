using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Requires ui text
/// Starts a 10 second timer...
/// </summary>
[RequireComponent(typeof(Text))]
public class eztimer : MonoBehaviour
{
    private Text text;
    public int time = 10;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    void OnEnable()
    {
        text.text = time.ToString();
        // Each enable starts a new coroutine. Deactivating the GameObject stops it.
        StartCoroutine(Go());
    }

    /// <summary>
    /// The main coroutine
    /// </summary>
    /// <returns></returns>
    IEnumerator Go()
    {
        for (int i = 1; i <= time; i += 1)
        {
            // WaitForSeconds uses scaled time, so the countdown pauses while Time.timeScale is 0.
            yield return new WaitForSeconds(1);
            text.text = (time - i).ToString();
        }
    }
}
