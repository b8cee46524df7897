/*
 * A MonoBehaviour that attaches a FarmBuilding asset to a scene object through its field.
 */
using UnityEngine;

public class FarmBuildingData : MonoBehaviour
{
    public FarmBuilding building;
}
