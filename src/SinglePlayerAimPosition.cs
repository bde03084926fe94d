/*
 * When no Photon room exists, copies the inspector-set AimPosition into the sibling WeaponScript's
 * aim at startup.
 */
using UnityEngine;

public class SingleplayerAimPosition : MonoBehaviour
{
    public Vector3 AimPosition;

    void Start()
    {
        if (PhotonNetwork.room == null)
        {
            GetComponent<WeaponScript>().Aim.aimPosition = AimPosition;
        }
    }
}
