/*
 * Refuels a vehicle that enters a building's trigger from the building's fuel stock, one unit per
 * frame. If the player's active vehicle carries goods this building accepts, it shows a load popup
 * of the building's outgoing products instead. Leaving the trigger stops refuelling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FuelTrigger : BuildingTrigger
{
    public FarmProduct fuel;

    int fuelNeeded;
    Vehicle _currentVehicle;

	// Use this for initialization
	void Start ()
    {
	
	}

    public override void TriggerEnter(Vehicle currentVehicle)
    {
        _currentVehicle = currentVehicle;
        fuelNeeded = _currentVehicle.vehicleObject.fuel - _currentVehicle.currentFuel;

        List<FarmProduct> productsInBuilding = new List<FarmProduct>();

        foreach (FarmProduct p in productsPut)
        {
            if (Player.GetInstance().GetActiveVehicle().HasCargo(p, true))
            {
                // Type names must match exactly, so animals count only when the building has
                // animal capacity and plain products only when it has goods capacity; subclasses
                // fit neither branch.
                if(building.animalCapacity > 0 && p.GetType().Name == "FarmAnimal")
                {
                    productsInBuilding.Add(p);
                } else if (building.capacity > 0 && p.GetType().Name == "FarmProduct")
                {
                    productsInBuilding.Add(p);
                }
            }
        }

        if(productsInBuilding.Count > 0)
        {
            EventsManager.GetInstance().ShowBuildingLoadPopup(this.building, this.productsGet, true);
        } else
        {
            StartCoroutine("Load");
        }
    }

    public override void TriggerExit()
    {
        StopCoroutine("Load");
    }

    IEnumerator Load()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Stops when stock runs out or the tank reaches vehicleObject.fuel. For example, a
            // vehicle at 7 of 10 with enough stock takes three frames.
            if (this.building.GetProduct(this.fuel).amount > 0 && _currentVehicle.currentFuel < _currentVehicle.vehicleObject.fuel)
            {
                this.building.GetProduct(this.fuel).amount--;
                _currentVehicle.currentFuel++;
                EventsManager.GetInstance().VehicleFuelChanged();
            }
            else
            {
                StopCoroutine("Load");
                break;
            }
        }
    }
}
