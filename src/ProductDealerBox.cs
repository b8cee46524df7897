/*
 * One product's row in a store or farm building screen, driven by a slider. In STORE mode the
 * slider is the vehicle's target stack: buying takes the units above the current stack, and
 * selling takes the slider value capped at the stack. In FARM mode, load and unload move units
 * between building stock and the active vehicle. While enabled, the box re-sizes the slider on
 * vehicle capacity events. Each action ends by refreshing the range and saving vehicles to the
 * current slot. Purchases go through MGPaymentSystem.buyItem with this game object, and cargo is
 * added only in purchaseSuccessful.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ProductDealerBox : MonoBehaviour
{
	public enum BoxType{
		STORE,
		FARM
	}

	public BoxType boxType;

	public FarmProduct product;
	public GameObject buyButton;
	public GameObject sellButton;
	public GameObject loadButton;
	public GameObject unloadButton;
	public GameObject instockObject;
	public Text instockText;
	public Text productName;
	public Image productIcon;
	public Text buyPrice;
	public Text sellPrice;
	public Slider slider;
	public Text tooltip;
	public GameObject overlay;
	public BuildingProduct buildingProduct;
	public FarmBuilding building;

	/// <summary>
	/// The active vehicle's live cargo entry for product, or null. It is reset on each range update
	/// and used to split the slider value into buy and sell units.
	/// </summary>
	CargoProduct tmpProduct;
	/// <summary>
	/// Unit count from the last BuyProduct, kept so purchaseSuccessful knows how much to add.
	/// </summary>
	float buyNum;

	void Awake(){
		buyButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
		buyButton.GetComponent<Button> ().onClick.AddListener (() => {
			BuyProduct ();
		});

		sellButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
		sellButton.GetComponent<Button> ().onClick.AddListener (() => {
			SellProduct ();
		});

		// Load and unload buttons may be absent on store boxes; farm code uses them without
		// checks, so farm boxes need both.
		if (loadButton) {
			loadButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
			loadButton.GetComponent<Button> ().onClick.AddListener (() => {
				LoadProduct ();
			});
		}

		if (unloadButton) {
			unloadButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
			unloadButton.GetComponent<Button> ().onClick.AddListener (() => {
				UnloadProduct ();
			});
		}
	}

	/// <summary>
	/// Subscribes one range handler chosen by boxType, and OnDisable removes the matching one, so
	/// boxType must not change while enabled. The extra STORE call with null does work only when no
	/// vehicle is active, because the filter drops events about other equipment.
	/// </summary>
	void OnEnable(){
		slider.onValueChanged.RemoveAllListeners ();
		slider.onValueChanged.AddListener ((float v) => {
			UpdateSlider(v);
		});

		Refresh ();

		if (boxType == BoxType.FARM) {
			EventsManager.OnVehicleCapacityChange += UpdateFarmSliderRange;
		} else {
			EventsManager.OnVehicleCapacityChange += UpdateSliderRange;
			UpdateSliderRange (null);
		}
	}

	void OnDisable(){
		if (boxType == BoxType.FARM) {
			EventsManager.OnVehicleCapacityChange -= UpdateFarmSliderRange;
		} else {
			EventsManager.OnVehicleCapacityChange -= UpdateSliderRange;
		}
	}

	/// <summary>
	/// FARM hides buy and sell and shows load and unload only when the active vehicle can pick the
	/// product up; STORE does the reverse.
	/// </summary>
	public void Refresh(){
		productName.text = product.productName.ToUpper ();
		productIcon.sprite = product.icon;

		if (boxType == BoxType.FARM) {
			instockObject.SetActive (true);
			buyButton.SetActive (false);
			sellButton.SetActive (false);

			if (Player.GetInstance ().GetActiveVehicle () != null) {
				if (Player.GetInstance ().GetActiveVehicle ().CanPickup (product)) {
					unloadButton.SetActive (true);
					loadButton.SetActive (true);
				} else {
					unloadButton.SetActive (false);
					loadButton.SetActive (false);
				}
			} else {
				unloadButton.SetActive (false);
				loadButton.SetActive (false);
			}

			// Runs after the toggles, so its stock and cargo checks decide the final load and
			// unload state.
			UpdateFarmSliderRange (Player.GetInstance ().GetActiveVehicle ());
		} else {
			instockObject.SetActive (false);
			UpdateSliderRange (Player.GetInstance ().GetActiveVehicle ());

			if (Player.GetInstance ().GetActiveVehicle () != null) {
				if (Player.GetInstance ().GetActiveVehicle ().CanPickup (product)) {
					buyButton.SetActive (true);
					sellButton.SetActive (true);
				} else {
					buyButton.SetActive (false);
					sellButton.SetActive (false);
				}
				if (unloadButton && loadButton) {
					unloadButton.SetActive (false);
					loadButton.SetActive (false);
				}
			} else {
				if (unloadButton && loadButton) {
					unloadButton.SetActive (false);
					loadButton.SetActive (false);
				}
				buyButton.SetActive (false);
				sellButton.SetActive (false);
			}
		}
	}

	void UpdateFarmSliderRange(FarmEquipment equipment){
		// With a vehicle active, only events about that exact equipment pass, so events raised for
		// its children are ignored. With none active, every event passes.
		if(Player.GetInstance().GetActiveVehicle() != null && equipment != Player.GetInstance().GetActiveVehicle()){
			return;
		}

		tmpProduct = null;

		slider.minValue = 0;

		if (buildingProduct != null) {
			instockText.text = "" + buildingProduct.amount;

			if (buildingProduct.amount > 0) {
				loadButton.SetActive (true);
			} else {
				loadButton.SetActive (false);
			}
		}

		if (Player.GetInstance ().GetActiveVehicle () != null) {
			if(overlay != null){
				overlay.SetActive (false);
			}

			if (Player.GetInstance().GetActiveVehicle().HasCargo(product)) {
				
				CargoProduct cp = Player.GetInstance ().GetActiveVehicle ().GetCargo (product);
				tmpProduct = cp;

				// The maximum is the carried amount plus the units that still fit, using integer
				// division. Example: 30 free weight, weight 2 and 5 carried give 30 / 2 + 5 = 20.
				slider.maxValue = Mathf.FloorToInt(((Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight) + cp.amount));
				slider.value = cp.amount;
				unloadButton.SetActive (true);
			} else {
				slider.value = 0;

				slider.maxValue = Mathf.FloorToInt(((Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight)));

				unloadButton.SetActive (false);
			}
		} else {
			// With no vehicle, the overlay covers the box and the range collapses to zero.
			if(overlay != null){
				overlay.SetActive (true);
			}
			slider.maxValue = 0;
			slider.value = 0;
		}

		UpdateSlider (slider.value);
	}

	void UpdateSliderRange(FarmEquipment equipment){
		// Same filtering and range as the farm version, plus price texts and the sell button.
		if(Player.GetInstance().GetActiveVehicle() != null && equipment != Player.GetInstance().GetActiveVehicle()){
			return;
		}

		tmpProduct = null;
		slider.minValue = 0;

		if (Player.GetInstance ().GetActiveVehicle () != null) {
			if(overlay != null){
				overlay.SetActive (false);
			}

			if (Player.GetInstance().GetActiveVehicle().HasCargo(product)) {

				CargoProduct cp = Player.GetInstance ().GetActiveVehicle ().GetCargo (product);
				tmpProduct = cp;

				slider.maxValue = Mathf.FloorToInt(((Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight) + cp.amount));
				slider.value = cp.amount;


				// These texts are overwritten by the UpdateSlider call at the end, which also
				// divides by unit_pack.
				int buyUnits = (int)slider.value - cp.amount; if (buyUnits < 0) buyUnits = 0; 
				buyPrice.text = "" + (buyUnits * product.coinPrice);

				int sellUnits = ((int)slider.value);
				if (sellUnits > cp.amount) {
					sellUnits = cp.amount;
				}
				sellPrice.text = "" + (sellUnits * product.sellCoinPrice);
				sellButton.SetActive (true);
			} else {
				slider.value = 0;

				slider.maxValue = Mathf.FloorToInt(((Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight)));

				buyPrice.text = "" + (slider.value * product.coinPrice);

				sellButton.SetActive (false);
			}
		} else {
			if(overlay != null){
				overlay.SetActive (true);
			}
			slider.maxValue = 0;
			slider.value = 0;
			buyPrice.text = "" + (slider.value * product.coinPrice);
			sellPrice.text = "" + (slider.value * product.sellCoinPrice);
		}

		UpdateSlider (slider.value);
	}

	void UpdateSlider(float value){
		// Tooltip shows the value rounded down to whole packs: unit_pack 10 and value 37 show 30.
		tooltip.text = "" + (Mathf.FloorToInt(value / product.unit_pack) * product.unit_pack);

		if (boxType == BoxType.STORE) {
			
			if (tmpProduct != null) {

				// Example: stack 20, slider 35, coinPrice 10, unit_pack 5 give 15 buy units
				// costing 15 * 10 / 5 = 30 coins. The division is integer, so 7 units cost 70 / 5
				// = 14.
				int buyUnits = (int)slider.value - tmpProduct.amount; if (buyUnits < 0) buyUnits = 0; 


				int sellUnits = ((int)slider.value);
				if (sellUnits > tmpProduct.amount) {
					sellUnits = tmpProduct.amount;
				}

				int buyCoins = buyUnits * product.coinPrice / product.unit_pack;
				int sellCoins = sellUnits * product.sellCoinPrice / product.unit_pack;

				buyPrice.text = "" + buyCoins;
				sellPrice.text = "" + sellCoins;
			}else{
				// With no stack the slider counts units to buy, and the float result is floored.
				int buyCoins = Mathf.FloorToInt(slider.value * product.coinPrice / product.unit_pack);
				int sellCoins = Mathf.FloorToInt(slider.value * product.sellCoinPrice / product.unit_pack);

				buyPrice.text = "" + buyCoins;
				sellPrice.text = "" + sellCoins;
			}
		}
	}

	/// <summary>
	/// Clamps the slider count first to what fits by weight, then to building stock. Example:
	/// slider 20, free 30, weight 2, stock 12: 40 exceeds 30, so 15, then 12. The vehicle may put
	/// the cargo on a child.
	/// </summary>
	void LoadProduct(){
		if (Player.GetInstance ().GetActiveVehicle () != null) {
			int num = (int)slider.value;

			if (num*product.weight > Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity ()) {
				num = Mathf.FloorToInt (Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight);
			}

			if (num > buildingProduct.amount) {
				num = buildingProduct.amount;
			}

			buildingProduct.amount -= num;

			EventsManager.GetInstance ().BuildingCapacityChanged (building);

			Player.GetInstance().GetActiveVehicle().AddCargo(product, num);
		}
		UpdateFarmSliderRange (Player.GetInstance ().GetActiveVehicle ());

		// Saves even when no vehicle was active.
		VehiclesManager.GetInstance().Save(GameController.getInstance().currentSlot);
	}

	void UnloadProduct(){
		if (Player.GetInstance ().GetActiveVehicle () != null) {
			int num = (int)slider.value;

			if (product.name == "CornSeed")
				TutorialManager.GetInstance().TriggerTutorial(24);
			// если вводим животное
			if (product.GetType().ToString() == "FarmAnimal")
			{
				// если нет места
				if (num > ((CowShedBuilding)building).GetAvaiableCapacity((FarmAnimal)product))
				{
					num = ((CowShedBuilding)building).GetAvaiableCapacity((FarmAnimal)product);
				}
				
				// если 0, то пустая корова - откровывает попап пустой коровий загон
				if (num == 0)
				{
					BuildingPopup.GetInstance().ShowNoAnimalSpacePopup();
				}
			}
			else if (num > Mathf.FloorToInt(building.GetAvaiableCapacity() / product.weight))
				num = Mathf.FloorToInt(building.GetAvaiableCapacity() / product.weight);

			// The count actually removed is added to stock, so a smaller stack moves only what
			// exists. Animals are capped by the shed's free places, which requires building to be
			// a CowShedBuilding.
			num = Player.GetInstance().GetActiveVehicle().RemoveCargo(product, num);

			buildingProduct.amount += num;

			EventsManager.GetInstance ().BuildingCapacityChanged (building);
		}
		UpdateFarmSliderRange (Player.GetInstance ().GetActiveVehicle ());

		VehiclesManager.GetInstance().Save(GameController.getInstance().currentSlot);
	}

	void SellProduct(){
		if (Player.GetInstance ().GetActiveVehicle () != null) {
			// Capped at the stack; coins use what RemoveCargo actually took. Example: 12 removed,
			// sellCoinPrice 3, unit_pack 4 give 36 / 4 = 9 coins with integer division.
			int num = (int)slider.value;

			if (tmpProduct != null) {
				if (num > tmpProduct.amount) {
					num = tmpProduct.amount;
				}
			}

			int removed = Player.GetInstance().GetActiveVehicle().RemoveCargo(product, num);

			MGPaymentSystem.getInstance ().addCoins (removed * product.sellCoinPrice / product.unit_pack);
		}
		UpdateSliderRange (Player.GetInstance ().GetActiveVehicle ());

		VehiclesManager.GetInstance().Save(GameController.getInstance().currentSlot);
	}

	void BuyProduct(){
		
		if(Player.GetInstance().GetActiveVehicle() != null){
			if (product.name == "CornSeed")
			TutorialManager.GetInstance().TriggerTutorial(23);
			
			// The slider is the target total, so only the excess over the stack is bought, then
			// capped by free weight. Payment is for whole packs: num 23 with unit_pack 10 buys 2
			// packs.
			int num = (int)slider.value;
			if(tmpProduct != null){
				num -= tmpProduct.amount;
				if (num < 0) {
					num = 0;
				}
			}

			if (num*product.weight > Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity ()) {
				num = Mathf.FloorToInt (Player.GetInstance ().GetActiveVehicle ().GetCurrentCapacity () / product.weight);
			}
			// Stored even when zero, so a later success adds nothing.
			buyNum = num;
			if (buyNum > 0)
				MGPaymentSystem.getInstance().buyItem(product, Mathf.FloorToInt(num / product.unit_pack), this.gameObject);
		}
		UpdateSliderRange (Player.GetInstance ().GetActiveVehicle ());
		
		VehiclesManager.GetInstance().Save(GameController.getInstance().currentSlot);
	}

	void purchaseSuccessful(){
		// Example: buyNum 23 with unit_pack 10 adds 20 units.
		if(Player.GetInstance().GetActiveVehicle() != null && buyNum > 0){
		// Adds only the whole packs that BuyProduct charged for.
		Player.GetInstance().GetActiveVehicle().AddCargo(product, (int)(buyNum) / product.unit_pack * product.unit_pack);
		}
	}

	void purchaseFailed(){
	}
}
