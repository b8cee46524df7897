using UnityEngine;

/// <summary>
/// Asset naming a kind of hitch a vehicle offers; FarmVehicle lists them.
/// </summary>
public class FarmVehicleConnectionType : ScriptableObject
{
}
