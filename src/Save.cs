/*
 * Holds single-player save state in a scene component reachable through the static Instance, and
 * defines XML-serializable shapes for writing it out. Save keeps Unity and game types (a List of
 * Weapon, Vector3, a waves container), while XmlSaveData stores the same fields as attributes in
 * flattened forms: loadout as int[], position as float[], waves as a string. The wave classes
 * reduce a wave to its message and AI names, and an AI entry to a prefab name and a count.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Save : MonoBehaviour
{
    public static Save Instance;

    public string levelName;
    public string spGameMode;
    public string enemyType;
    public DateTime saveTime;
    public double spanTime;
    public int maxAi;
    public int kills;
    public List<Weapon> loadout;
    public int nadeCount;
    public int gunOneBullets;
    public int gunOneClips;
    public int gunTwoBullets;
    public int gunTwoClips;
    public Vector3 playerPos;
    public int playerHealth;
    public int upgradePoints;
    public int currentWave;
    /// <summary>
    /// Wave progress in serializable form; XmlSaveData keeps it as the string waves.
    /// </summary>
    public XmlSaveWavesContainer waves;
    public int numberOfCollectibleObjectsToSpawn;
    public int remainingObjects;
    public int matchTimeInSeconds;
    public int aiToKill;
    public int killRemain;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Unity calls this after a scene load; returning to the scene named "Singleplayer menu"
    /// destroys only this component, not its GameObject.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        if (SceneManager.GetActiveScene().name == "Singleplayer menu")
            Destroy(this);
    }
}

[Serializable]
public class XmlSaveData
{
    [XmlAttribute("Level name")]
    public string levelName;
    [XmlAttribute("Game mode")]
    public string spGameMode;
    [XmlAttribute("Enemy type")]
    public string enemyType;
    [XmlAttribute("Save time")]
    public DateTime saveTime;
    [XmlAttribute("Span time")]
    public double spanTime;
    [XmlAttribute("Max ai")]
    public int maxAi;
    [XmlAttribute("Kills")]
    public int kills;
    [XmlAttribute("Loadout")]
    public int[] loadout;
    [XmlAttribute("Nade count")]
    public int nadeCount;
    [XmlAttribute("Gun one bullets")]
    public int gunOneBullets;
    [XmlAttribute("Gun one clips")]
    public int gunOneClips;
    [XmlAttribute("Gun two bullets")]
    public int gunTwoBullets;
    [XmlAttribute("Gun two clips")]
    public int gunTwoClips;
    /// <summary>
    /// Position is written as a float array attribute; playerPos has no attribute, so XmlSerializer
    /// writes it as a child element.
    /// </summary>
    [XmlAttribute("Player pos")]
    public float[] pos;
    public Vector3 playerPos;
    [XmlAttribute("Player health")]
    public int playerHealth;
    [XmlAttribute("Upgrade points")]
    public int upgradePoints;
    [XmlAttribute("Current wave")]
    public int currentWave;
    [XmlAttribute("Waves")]
    public string waves;
    [XmlAttribute("Number of collectible objects to spawn")]
    public int numberOfCollectibleObjectsToSpawn;
    [XmlAttribute("Remaining objects")]
    public int remainingObjects;
    [XmlAttribute("Match time in seconds")]
    public int matchTimeInSeconds;
    [XmlAttribute("Ai to kill")]
    public int aiToKill;
    [XmlAttribute("Kills remaining")]
    public int killRemain;
}

[Serializable]
public class XmlSaveWavesContainer
{
    public XmlSaveWaves[] xsw;
    /// <summary>
    /// Parameterless constructors here and below are needed by XmlSerializer to create instances
    /// when reading.
    /// </summary>
    public XmlSaveWavesContainer() { }
    public XmlSaveWavesContainer(XmlSaveWaves[] xsw)
    {
        this.xsw = xsw;
    }
}

[Serializable]
public class XmlSaveWaves
{
    public string msg;
    public string[] Ai;

    public XmlSaveWaves() { }
    public XmlSaveWaves(string msg, string[] ai)
    {
        this.msg = msg;
        Ai = ai;
    }
}

[Serializable]
public class XmlWaveAi
{
    public string prefab;
    public int numberToSpawn;

    public XmlWaveAi() { }
    public XmlWaveAi(string prefab, int numberToSpawn)
    {
        this.prefab = prefab;
        this.numberToSpawn = numberToSpawn;
    }
}
