/*
 * Shows one product stored in a building and lets the player load it onto the current vehicle.
 * Refresh runs on every enable. It fills the name, icon and stored amount, and shows the load
 * button only when an active vehicle exists and can pick up the product. LoadItem first unloads
 * into the building any vehicle cargo the building also stocks. It then fills the vehicle with as
 * much of this product as capacity and stock allow, and closes the building popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

// script for load/unload/use
public class LoadSeedItem : MonoBehaviour {

	public FarmProduct product;
	public FarmBuilding building;
	public Text label;
	public Image icon;
	public Text amount;
	public GameObject loadButton;
	private bool hasStarted=false;

	void Awake () {

	}

	void OnEnable()
	{
		Refresh ();
	}
	
	private void Refresh () {
		label.text = product.productName.ToUpper ();
		icon.sprite = product.icon;
		// The building must hold the product, since its amount is read without a null check.
		amount.text = building.GetProduct (product).amount.ToString ();

		if (Player.GetInstance ().GetActiveVehicle () != null) {
			if (Player.GetInstance ().GetActiveVehicle ().CanPickup (product)) {
				loadButton.SetActive (true);
			
				// Clearing first keeps repeated enables from stacking handlers that would load
				// several times per click.
				loadButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
				loadButton.GetComponent<Button> ().onClick.AddListener (() => {
						LoadItem ();
				});
		
			} else {
				loadButton.SetActive (false);
			}
		} else {
			loadButton.SetActive (false);
		} 
	}

	private void LoadItem()
	{
		foreach(CargoProduct foreignCargo in Player.GetInstance().currentVehicle.GetCargoAll())
		{
			BuildingProduct foreignBuildingProduct=building.GetProduct(foreignCargo.farmProdut);
			if(foreignBuildingProduct!=null)
			{		
				// Unloading is capped by the building's available capacity. The amount actually
				// removed is added to the building's stock.
				int removedAmount=Player.GetInstance().currentVehicle.RemoveAllCargo(foreignCargo.farmProdut,building.GetAvaiableCapacity());
				foreignBuildingProduct.amount+=removedAmount;
			}
		}

		BuildingProduct buildingProduct=building.GetProduct(product);
		if(buildingProduct!=null)
		{
			// With 100 capacity left and a weight of 3, floor(33.3) gives 33 units. If the
			// building holds only 20, then 20 are loaded.
			int availableAmount=Mathf.FloorToInt(Player.GetInstance().currentVehicle.GetCurrentCapacity()/product.weight);
			if(availableAmount>buildingProduct.amount)
			{
				availableAmount=buildingProduct.amount;
			}

			Player.GetInstance().currentVehicle.AddCargo(product,availableAmount);
			buildingProduct.amount-=availableAmount;																
			EventsManager.GetInstance().BuildingCapacityChanged(building);
		}
		

		BuildingPopup.GetInstance ().ClosePopup ();
	}

	/// <summary>
	/// Moves one unit per frame, at the end of the frame, until the stock or the vehicle capacity
	/// reaches zero.
	/// </summary>
	private IEnumerator Load()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			BuildingProduct buildingProduct=building.GetProduct(product);
			if(buildingProduct!=null)
			{
				if(buildingProduct.amount>0 && Player.GetInstance().currentVehicle.GetCurrentCapacity()>0)
				{
					Player.GetInstance().currentVehicle.AddCargo(product,1);
					buildingProduct.amount-=1;
				
					EventsManager.GetInstance().BuildingCapacityChanged(building);
					hasStarted=true;
				}
				else
				{
					StopCoroutine("Load");
					break;
				}
			}
		}

	}

}
