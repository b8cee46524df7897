/*
 * A FarmVehicle add-on with a range and a needed power, which defaults to 100.
 */
using UnityEngine;

public class FarmTool : FarmVehicle
{
    public int range;
    public int powerNeeded = 100;
}
