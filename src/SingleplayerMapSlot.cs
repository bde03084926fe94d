/*
 * A clickable map tile that is locked or unlocked from a semicolon-separated PlayerPrefs list kept
 * per enemy type and game mode; on click an unlocked tile ticks itself, unticks every other slot
 * and stores its map in SingleplayerCreateMenu.Instance.selectedMap.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// The slot used for specifing the map in single player 
/// </summary>
public class SingleplayerMapSlot : MonoBehaviour, IPointerClickHandler
{
    [TooltipAttribute("DONT SET THIS TWICE!")]
    public bool setSelectedOnStart;
    public string mapName;
    public GameObject lockIcon;
    public GameObject tickIcon;
    private SingleplayerMapSlot[] mapSlots;
    public bool isLocked;
    public List<string> unlockedMaps;

    public void Awake()
    {
        // Only slots active when this Awake runs are collected, so only they get unticked on
        // click.
        mapSlots = FindObjectsOfType<SingleplayerMapSlot>();
    }

    public void OnEnable()
    {
        // The key joins enemy type, game mode and UnlockedMaps, e.g. ZombiesSpWaveUnlockedMaps; a
        // start slot seeds a missing list with its own map.
        if (!PlayerPrefs.HasKey(ConnectMenu.instance.enemyType + ConnectMenu.instance.gameMode + "UnlockedMaps") && setSelectedOnStart)
        {
            PlayerPrefs.SetString(ConnectMenu.instance.enemyType + ConnectMenu.instance.gameMode + "UnlockedMaps", mapName + ";");
        }
        unlockedMaps = new List<string>(PlayerPrefs.GetString(ConnectMenu.instance.enemyType + ConnectMenu.instance.gameMode + "UnlockedMaps").Split(";".ToCharArray()));

        if (setSelectedOnStart)
        {
            // This click runs before isLocked is refreshed below, so it uses the value from the
            // inspector or the previous enable.
            OnPointerClick(new PointerEventData(FindObjectOfType<EventSystem>()));
        }

        if (unlockedMaps.Contains(mapName))
        {
            lockIcon.SetActive(false);
            isLocked = false;
        }

        else
        {
            lockIcon.SetActive(true);
            isLocked = true;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isLocked)
        {
            tickIcon.SetActive(true);
            SingleplayerCreateMenu.Instance.selectedMap = mapName;
        foreach(SingleplayerMapSlot slot in mapSlots)
        {
            if(this != slot)
            {
                slot.tickIcon.SetActive(false);
            }
        }
        }
        else
        {
            Feedback.ShowPopup("You need to unlock the maps before this one for this game mode before you can play this one!", 4f);
        }
    }
}
