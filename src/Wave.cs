using UnityEngine;
using System.Collections.Generic;

//Holds all data for a specific wave 
[System.Serializable]
public class Wave
{
    public string msg;
    public List<WaveAi> Ai;
    public List<Transform> spawnPoints;
    public AudioClip sound;
    /// <summary>
    /// Each string is JSON for an XmlWaveAi whose prefab is a Resources path. Entries with the same
    /// prefab merge: counts 3 and 2 become one entry of 5.
    /// </summary>
    public Wave(string msg, string[] ai)
    {
        this.msg = msg;
        List<WaveAi> _aiList = new List<WaveAi>();
        foreach (string aiJson in ai)
        {
            bool exists = false;
            foreach (WaveAi ex in _aiList)
            {
                if (ex.prefab == Resources.Load<GameObject>(JsonUtility.FromJson<XmlWaveAi>(aiJson).prefab))
                {
                    ex.numberToSpawn += JsonUtility.FromJson<XmlWaveAi>(aiJson).numberToSpawn;
                    exists = true;
                    break;
                }
            }
            if (!exists)
            {
                _aiList.Add(new WaveAi(Resources.Load<GameObject>(JsonUtility.FromJson<XmlWaveAi>(aiJson).prefab), JsonUtility.FromJson<XmlWaveAi>(aiJson).numberToSpawn));
            }
        }

        Ai = _aiList;
    }
    public Wave(string msg, List<WaveAi> wa, AudioClip s, List<Transform> spawns)
    {
        List<WaveAi> _ailist = new List<WaveAi>();
        foreach(WaveAi a in wa) //We need to load the alias from resources so save/load for this stuff always works (reffrences to gameobjects dont save)
        {
            // The prefab must load from Resources by its bare name, with no subfolder.
            _ailist.Add(new WaveAi((GameObject)Resources.Load(a.prefab.name), a.numberToSpawn));
        }
        // The sound and spawn points are kept as passed, unlike Ai, which is rebuilt.
        this.sound = s;
        this.spawnPoints = spawns;
        Ai = _ailist;
        this.msg = msg;
    }

}
//Data for when the wave should spawn enemys
[System.Serializable]
public class WaveAi
{
    public GameObject prefab;
    public int numberToSpawn;
    public WaveAi(GameObject prefab, int numberToSpawn)
    {
        this.prefab = prefab;
        this.numberToSpawn = numberToSpawn;
    }
}
