/*
 * Leaving a vehicle clears the current vehicle on both the VehicleDetector and AmmoDisplay
 * singletons.
 */
using UnityEngine;

public class VehicleBehaviour : MonoBehaviour
{
    public void ExitVehicle()
    {
        VehicleDetector.instance.CurrentVehicle = null;
        AmmoDisplay.instance.CurrentVehicle = null;
    }
}
