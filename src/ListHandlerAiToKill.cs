using UnityEngine;
using UnityEngine.UI;

public class ListHandlerAiToKill : MonoBehaviour {

    public Text text;

    public int[] numbers;
    private int index;

    /// <summary>
    /// -1 means index 0 shows first; any other value must be a valid index into numbers.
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


        // Throws on an empty numbers array, even though the branch above handles an empty array
        // for the text.
        ConnectMenu.instance.zombiesToKill = numbers[index];
    }

    void OnEnable()
    {
        ConnectMenu.instance.zombiesToKill = numbers[index];
    }

    /// <summary>
    /// Stops at the last entry; it does not wrap around.
    /// </summary>
    public void Next()
    {
        if (index != numbers.Length - 1)
        {
            index++;
            text.text = numbers[index].ToString();
            ConnectMenu.instance.zombiesToKill = numbers[index];
        }
    }


    public void Previous()
    {
        // Stops at index 0 and doesn't go below it.
        if (index != 0 && index != numbers.Length)
        {
            index--;
            text.text = numbers[index].ToString();
            ConnectMenu.instance.zombiesToKill = numbers[index];
        }
    }
}
