using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// A MonoBehaviour that links a scene object to a FarmVehicle asset and receives trigger callbacks.
/// </summary>
public class VehicleActivator : MonoBehaviour
{
    public FarmVehicle vehicle;

    #region coin trigger
    void OnTriggerEnter(Collider col)
    {
    }

    void OnTriggerExit(Collider col)
    {
    }
    #endregion
}
