using UnityEngine;

public class PlayerNetworkController : Photon.MonoBehaviour
{
    public string playerTeam;
    public GameObject nameplatePrefab;
    GameObject nameplate;

    // In Awake, so the camera's children (weapons, HUD) of a remote copy never wake.
    void Awake()
    {
        if (photonView.isMine)
            return;
        GetComponent<FPSinput>().enabled = false;
        GetComponentInChildren<Camera>().gameObject.SetActive(false);
        nameplate = Instantiate(nameplatePrefab, FindObjectOfType<Canvas>().transform);
        nameplate.GetComponent<NameplateBehaviour>().controller = transform;
    }

    void Start()
    {
        WaveHumanSpectatorManager.instance.PlayerSpawned(gameObject);
    }

    // Also per frame, so remote copies follow their owner's team changes.
    void Update()
    {
        SwapTeams();
    }

    void SwapTeams()
    {
        playerTeam = (string)photonView.owner.customProperties["TeamName"];
    }

    void OnDestroy()
    {
        if (nameplate)
            Destroy(nameplate);
    }
}
