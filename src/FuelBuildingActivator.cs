/*
 * A building trigger that fills a vehicle's fuel tank one unit per purchase. On entry, a vehicle
 * or attached field tool that can carry fuel gets the building button instead. Otherwise a
 * coroutine keeps buying fuel each frame while the building has stock and the tank is below
 * capacity, and leaving the trigger stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class FuelBuildingActivator : BuildingTrigger
{
    public FarmProduct fuel;
    Vehicle _currentVehicle;
    public override void TriggerEnter(Vehicle currentVehicle)
    {
        _currentVehicle = currentVehicle;
        // Nothing happens when the player has no active vehicle.
        if (Player.GetInstance().GetActiveVehicle() != null)
        {
            bool carriesFuel = false;
            foreach (FarmProduct p in Player.GetInstance().GetActiveVehicle().vehicleObject.canPickUp)
            {
                if (p.productName == fuel.productName)
                {
                    carriesFuel = true;
                }
            }
            if (Player.GetInstance().GetActiveVehicle().fieldTool != null)
            {
                foreach (FarmProduct p in Player.GetInstance().GetActiveVehicle().fieldTool.vehicleObject.canPickUp)
                {
                    if (p.productName == fuel.productName)
                    {
                        carriesFuel = true;
                    }
                }
            }

            if (carriesFuel)
            {
                EventsManager.GetInstance().ShowBuildingButton(building, false);
                return;
            }
            else
            {
                // Started by name, so TriggerExit can stop it through StopCoroutine with the same
                // string.
                StartCoroutine("BuyFuel");
            }

        }
    }
    public override void TriggerExit()
    {
        StopCoroutine("BuyFuel");
    }

    IEnumerator BuyFuel()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // Stops once building stock is 0 or the tank reaches the vehicle's fuel capacity; with
            // 3 units of stock and a tank at 8 of 10, two purchases pass the check.
            if (fuel.amount > 0 && _currentVehicle.currentFuel < _currentVehicle.vehicleObject.fuel)
            {
                MGPaymentSystem.getInstance().buyItem(fuel, 1, gameObject);
            }
            else
            {
                StopCoroutine("Load");
                break;
            }
        }
    }

    /// <summary>
    /// Moves one unit from building stock into the stored vehicle and raises the fuel changed
    /// event.
    /// </summary>
    void purchaseSuccessful()
    {
        fuel.amount = fuel.amount - 1;
        _currentVehicle.currentFuel = _currentVehicle.currentFuel + 1;
        EventsManager.GetInstance().VehicleFuelChanged();
    }
}
