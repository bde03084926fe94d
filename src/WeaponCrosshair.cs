/*
 * Shows the crosshair object while this component is enabled and hides it while disabled, so it
 * follows the weapon object's activation.
 */
using UnityEngine;

public class WeaponCrosshair : MonoBehaviour
{
    public GameObject crosshair;

    void OnEnable()
    {
        crosshair.SetActive(true);
    }

    void OnDisable()
    {
        crosshair.SetActive(false);
    }
}
