/*
 * A stepper over numbers that shows the current entry in text and writes it to
 * ConnectMenu.instance.zombiesToKill. Next and Previous move one entry at a time and stop at
 * either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListHandlerAiToKill : MonoBehaviour {

    public Text text;

    public int[] numbers;
    private int index;

    /// <summary>
    /// A value of -1 starts at the first entry. Any other value is used as the index directly and
    /// must lie inside numbers.
    /// </summary>
    public int startIndex = -1;

    void Awake()
    {
        if (startIndex == -1)
        {
            if (numbers.Length != 0)
                text.text = numbers[0].ToString();
            else
                text.text = string.Empty;
        }
        else
        {
            index = startIndex;
            text.text = numbers[index].ToString();
        }


        // An empty numbers array leaves the kill target as it is, as the branch above leaves the text empty.
        if (numbers.Length != 0)
        ConnectMenu.instance.zombiesToKill = numbers[index];
    }

    /// <summary>
    /// Writes the value again each time the object is enabled, so reopening the menu restores the
    /// selected target.
    /// </summary>
    void OnEnable()
    {
        if (numbers.Length != 0)
        ConnectMenu.instance.zombiesToKill = numbers[index];
    }

    public void Next()
    {
        // Stops at the last entry. With three entries, index 2 does not move.
        if (index != numbers.Length - 1)
        {
            index++;
            text.text = numbers[index].ToString();
            ConnectMenu.instance.zombiesToKill = numbers[index];
        }
    }


    public void Previous()
    {
        // Stops at the first entry, so index 0 does not move.
        if (index != 0 && index != numbers.Length)
        {
            index--;
            text.text = numbers[index].ToString();
            ConnectMenu.instance.zombiesToKill = numbers[index];
        }
    }
}
