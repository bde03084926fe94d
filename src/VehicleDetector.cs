/*
 * Singleton that records the vehicle object in use. The ExitVehicle methods set it back to null.
 */
using UnityEngine;

public class VehicleDetector : MonoBehaviour
{
    public static VehicleDetector instance;
    public GameObject CurrentVehicle;

    void Awake()
    {
        instance = this;
    }
}
