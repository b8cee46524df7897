/*
 * Lists the cargo of the player's active vehicle, and of the equipment connected to it, as a
 * collapsible panel of item rows. Toggle switches the open and close icons and shows or hides the
 * content. Opening the panel, a vehicle change and a capacity-change event each rebuild the list.
 * A rebuild destroys the old rows and adds one inventoryItem copy per cargo entry. Events are
 * subscribed in OnEnable and removed in OnDisable, so a disabled panel stops receiving them.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryInfo : MonoBehaviour {

	public GameObject openIcon;
	public GameObject closeIcon;
	public GameObject content;
	public RectTransform inventoryItem;

	/// <summary>
	/// True while the content is shown. Awake resets it to closed.
	/// </summary>
	private bool _isActive=false;

	void OnEnable()
	{
		EventsManager.OnVehicleCapacityChange += CapacityUpdate;
		EventsManager.OnVehicleChange += VehicleChange;
	}

	void OnDisable()
	{
		EventsManager.OnVehicleCapacityChange -= CapacityUpdate;
		EventsManager.OnVehicleChange -= VehicleChange;
	}

	void Awake()
	{
		openIcon.SetActive (true);
		closeIcon.SetActive (false);
		content.SetActive (false);
		_isActive = false;
	}

	public void Toggle()
	{
		_isActive = !_isActive;
		openIcon.SetActive (!_isActive);
		closeIcon.SetActive (_isActive);
		content.SetActive (_isActive);
		if (_isActive) {
			// Refreshes on opening, so the rows match the cargo at that moment.
			CapacityUpdate(null);
		}

	}

	private void VehicleChange()
	{
		CapacityUpdate (null);
	}

	/// <summary>
	/// The equipment argument is ignored. The list is always rebuilt from the player's active
	/// vehicle.
	/// </summary>
	private void CapacityUpdate(FarmEquipment equipment)
	{
		//clear all childs
		int count = content.GetComponent<RectTransform>().childCount;
		// Destroy takes effect at the end of the frame, so the old rows stay under content beside
		// the new ones until then.
		for (int i = count - 1; i >= 0; i--) {
			Destroy (content.GetComponent<RectTransform> ().GetChild (i).gameObject);
		}
		if (Player.GetInstance ().activeVehicle != null) {
			if(Player.GetInstance().activeVehicle.cargo.Count>0)
			{
				foreach(CargoProduct cargo in Player.GetInstance().activeVehicle.cargo)
				{
					RectTransform item = Instantiate(inventoryItem);
					item.SetParent(content.GetComponent<RectTransform>());
					item.localScale = Vector3.one;
					item.GetComponent<InventoryItem>().farmProduct = cargo.farmProdut;
					// The vehicle's own cargo shows the amount joined with the product's unit.
					// Rows for connected equipment below show the bare amount.
					item.GetComponent<InventoryItem>().farmProductFill = cargo.amount+cargo.farmProdut.unit;
					item.GetComponent<InventoryItem>().RefreshBox();
				}
			}

			// Cargo of connected equipment is appended after the vehicle's own cargo, in list
			// order.
			foreach(FarmEquipment item in Player.GetInstance().activeVehicle.connectedChildren)
			{
				if(item.cargo.Count>0)
				{
					foreach(CargoProduct cargo in item.cargo)
					{
						RectTransform itm = Instantiate(inventoryItem);
						itm.SetParent(content.GetComponent<RectTransform>());
						itm.localScale = Vector3.one;
						itm.GetComponent<InventoryItem>().farmProduct = cargo.farmProdut;
						itm.GetComponent<InventoryItem>().farmProductFill = cargo.amount.ToString();
						itm.GetComponent<InventoryItem>().RefreshBox();
					}
				}
			}
		}



	}


}
