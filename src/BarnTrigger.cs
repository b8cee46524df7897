/*
 * Loads a barn's goods into a vehicle that enters its trigger, but shows an unload button instead
 * when the vehicle has something to unload. The Load coroutine runs until stock or capacity runs
 * out, and leaving the trigger stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BarnTrigger : BuildingTrigger
{
    public FarmProduct[] products;

    FarmProduct _currentProduct;
    Vehicle _currentVehicle;
	// Use this for initialization
	void Start ()
    {
	
	}

    public override void TriggerEnter(Vehicle currentVehicle)
    {
        _currentVehicle = currentVehicle;
        _currentProduct = null;

        // This local list shadows the products field, so the loop below reads the field through
        // this.
        List<FarmProduct> products = this.ShowUnload();
        if (products != null) {
            EventsManager.GetInstance().ShowBuildingUnloadButton(this.building, products);
        } else {
            // Takes the first product, in array order, that the vehicle can pick up; if none
            // qualifies, nothing loads.
            foreach (FarmProduct p in this.products) {
                if (_currentVehicle.CanPickup(p)) {
                    _currentProduct = p;
                    break;
                }
            }

            if (_currentProduct)
            {
                StartCoroutine("Load");
            }
        }
    }

    public override void TriggerExit()
    {
        StopCoroutine("Load");
    }
    
    IEnumerator Load ()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();

            // Moves one unit per frame while the product has stock and the vehicle's remaining
            // capacity covers one unit's weight.
            if (_currentProduct.amount > 0 && _currentVehicle.GetCurrentCapacity() >= _currentProduct.weight)
            {
                _currentVehicle.AddCargo(_currentProduct, 1);
                _currentProduct.amount--;
            } else
            {
                StopCoroutine("Load");
                break;
            }
            
        }
    }
}
