/*
 * Steps a single index in ConnectMenu.instance up or down from UI buttons, then shows the option
 * at that index. The type field picks the index: roundDuration into timeOptions or maxPlayers into
 * maxPlayersOptions. For the MaxPlayers type, Update compares gameMode with lastGameMode, the mode
 * seen on the previous frame, and resets or clamps the index when the mode changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntegerSettingController : MonoBehaviour
{
    public SettingType type;
    public Text text;
    string lastGameMode;

    /// <summary>
    /// Moves one step but never past the last option. At the end of the list the index stays put,
    /// and Feed still refreshes the label.
    /// </summary>
    public void Next()
    {
        if (type == SettingType.RoundDuration)
        {
            if (ConnectMenu.instance.roundDuration + 1 <= ConnectMenu.instance.timeOptions.Count - 1)
            {
                ConnectMenu.instance.roundDuration++;
            }
        }
        else
        {
            if (ConnectMenu.instance.gameMode == "Survival" || ConnectMenu.instance.gameMode == "YouVsBots")
            {
                // Survival and YouVsBots cap the player index at 2 (Update steps a higher one down),
                // whatever the length of the option list.
                if (ConnectMenu.instance.maxPlayers + 1 <= 2)
                {
                    ConnectMenu.instance.maxPlayers += 1;
                }
            }
            else
            {
                if (ConnectMenu.instance.maxPlayers + 1 <= ConnectMenu.instance.maxPlayersOptions.Count - 1)
                {
                    ConnectMenu.instance.maxPlayers += 1;
                }
            }
        }

        Feed();
    }

    public void Update()
    {
        if (type == SettingType.MaxPlayers)
        {
            if (lastGameMode != "Survival" && lastGameMode != "YouVsBots")
                if (ConnectMenu.instance.gameMode == "Survival" || ConnectMenu.instance.gameMode == "YouVsBots")
                {
                    // Entering Survival or YouVsBots resets the index to 1. Entering TDM or DM
                    // sets it to 3, which requires maxPlayersOptions to have at least four
                    // entries.
                    ConnectMenu.instance.maxPlayers = 1;
                    Feed();
                }
            if (lastGameMode != "TDM" && lastGameMode != "DM")
                if (ConnectMenu.instance.gameMode == "TDM" || ConnectMenu.instance.gameMode == "DM")
                {
                    ConnectMenu.instance.maxPlayers = 3;
                    Feed();
                }
            if (ConnectMenu.instance.maxPlayers > 2)
                if (ConnectMenu.instance.gameMode == "Survival" || ConnectMenu.instance.gameMode == "YouVsBots")
                {
                    // Brings the index down to 1. For example, from 4 the loop calls Previous
                    // three times: 4 to 3, 3 to 2, 2 to 1.
                    for (int i = ConnectMenu.instance.maxPlayers; i > 1; i--)
                    {
                        Previous();
                    }
                }
            if (lastGameMode == "Survival" || lastGameMode == "YouVsBots")
            {
                if (ConnectMenu.instance.gameMode != "Survival" && ConnectMenu.instance.gameMode != "YouVsBots")
                    if (ConnectMenu.instance.maxPlayers == 1)
                    {
                        // Because the TDM and DM branch above has already set 3, this branch only
                        // runs for other modes. It calls Next (Count - 1 - maxAi) times, and each
                        // call stops at the last option.
                        for (int i = ConnectMenu.instance.maxAi; i < ConnectMenu.instance.maxPlayersOptions.Count - 1; i++)
                        {
                            Next();
                        }
                    }
            }
            lastGameMode = ConnectMenu.instance.gameMode;
        }
    }

    /// <summary>
    /// Stops at index 0; the label is refreshed even when the index doesn't move.
    /// </summary>
    public void Previous()
    {
        if (type == SettingType.RoundDuration)
        {
            if (ConnectMenu.instance.roundDuration - 1 >= 0)
            {
                ConnectMenu.instance.roundDuration--;
            }
        }
        else if (ConnectMenu.instance.maxPlayers - 1 >= 0)
        {
            ConnectMenu.instance.maxPlayers--;
        }

        Feed();
    }

    /// <summary>
    /// The current index must lie within its list, or the lookup fails.
    /// </summary>
    public void Feed()
    {
        if (type == SettingType.RoundDuration)
        {
            text.text = ConnectMenu.instance.timeOptions[ConnectMenu.instance.roundDuration].ToString();
        }
        else
        {
            text.text = ConnectMenu.instance.maxPlayersOptions[ConnectMenu.instance.maxPlayers].ToString();
        }
    }
}
