/*
 * OnStart loads the saved quality level and the "sens" value from PlayerPrefs. ApplyFeedback then
 * shows the current values in either the in-game or the lobby interface, chosen by IsInGame.
 */
using UnityEngine;

public class Settings : MonoBehaviour
{
    public static Settings instance;
    public bool IsInGame;

    void Awake()
    {
        instance = this;
    }

    public void OnStart()
    {
        // Keys never saved leave the engine's current quality and the existing sens untouched.
        if (PlayerPrefs.HasKey("quality"))
        {
            // The saved index must lie within QualitySettings.names. Passing true also applies
            // expensive changes such as anti-aliasing.
            QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("quality"), true);
        }
        if (PlayerPrefs.HasKey("sens"))
        {
            RoomMultiplayerMenu.sens = PlayerPrefs.GetFloat("sens");
        }
    }

    public void ApplyFeedback()
    {
        // The current level indexes the names list, so level 2 shows the third name.
        string quality = QualitySettings.names[QualitySettings.GetQualityLevel()];
        if (IsInGame)
        {
            IngameInterface.instance.QualityLevel.text = quality;
            IngameInterface.instance.Sensitivity.value = RoomMultiplayerMenu.sens;
        }
        else
        {
            LobbyInterface.instance.QualityLevel.text = quality;
            LobbyInterface.instance.Sensitivity.value = RoomMultiplayerMenu.sens;
        }
    }
}
