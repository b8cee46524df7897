/*
 * A FarmVehicle asset with an extra power value.
 */
using UnityEngine;

public class FarmCar : FarmVehicle
{
    public int power;
}
