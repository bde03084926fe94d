/*
 * Leaving the helicopter clears the current vehicle on both the VehicleDetector and AmmoDisplay
 * singletons.
 */
using UnityEngine;

public class HelicopterBehaviour : MonoBehaviour
{
    public void ExitVehicle()
    {
        VehicleDetector.instance.CurrentVehicle = null;
        AmmoDisplay.instance.CurrentVehicle = null;
    }
}
