/*
 * A ScriptableObject holding vehicle assets in one full array plus separate arrays per group.
 */
using UnityEngine;

public class FarmVehiclesList : ScriptableObject
{
    public FarmVehicle[] vehicles;
    public FarmVehicle[] tractors;
    public FarmVehicle[] tractorsAdOns;
    public FarmVehicle[] harvesters;
    public FarmVehicle[] harvesterAdOns;
    public FarmVehicle[] other;

}
