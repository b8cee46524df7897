using UnityEngine;

/// <summary>
/// The points on a vehicle that a hitched FieldTool follows, by its connection type.
/// </summary>
public class VehicleConnection : MonoBehaviour
{
    public Transform dynamicAnchor;
    public Transform staticAnchor;
}
