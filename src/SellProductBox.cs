/*
 * Popup that sells a building's stock of one product straight for coins, without a vehicle.
 * GetInstance finds the object named SellProduct and caches it. ShowPopup sets the product and
 * building, shows the content and sizes the slider to the stock, defaulting to all of it. The
 * range is refreshed on vehicle capacity events while enabled and after each sale. A sale credits
 * sellCoinPrice per unit, with no unit_pack division, lowers the stock and raises AmountChanged.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SellProductBox : MonoBehaviour
{
	public FarmProduct product;
	public GameObject sellButton;
	public Text price;
	public Slider slider;
	public Text tooltip;
	public GameObject overlay;
	public GameObject content;
	public Image icon;
	public Text productName;

	static SellProductBox _instance = null;

	FarmBuilding _currentBuilding;

	/// <summary>
	/// GameObject.Find only finds active objects, and runs only while nothing is cached.
	/// </summary>
	public static SellProductBox GetInstance(){
		if (_instance == null) {
			_instance = GameObject.Find ("SellProduct").GetComponent<SellProductBox> ();
		}
		return _instance;
	}

	void Awake(){
		sellButton.GetComponent<Button> ().onClick.RemoveAllListeners ();
		sellButton.GetComponent<Button> ().onClick.AddListener (() => {
			SellProduct ();
		});

		slider.onValueChanged.AddListener ((float v) => {
			UpdateSlider(v);
		});
	}

	public void ShowPopup(FarmProduct product, FarmBuilding building){
		this.product = product;
		icon.sprite = product.icon;
		productName.text = product.productName.ToUpper ();
		_currentBuilding = building;
		content.SetActive (true);
		UpdateSliderRange (null);
	}

	void OnEnable(){
		EventsManager.OnVehicleCapacityChange += UpdateSliderRange;
	}

	void OnDisable(){
		EventsManager.OnVehicleCapacityChange -= UpdateSliderRange;
	}

	void UpdateSliderRange(FarmEquipment equipment){
		// Does nothing before ShowPopup sets a building; the equipment argument is ignored.
		if (_currentBuilding) {
			if (_currentBuilding.GetProduct (product).amount > 0) {
				slider.minValue = 0;
				slider.maxValue = _currentBuilding.GetProduct (product).amount;
				slider.value = slider.maxValue;

				overlay.SetActive (false);
			} else {
				slider.minValue = 0;
				slider.maxValue = 0;
				overlay.SetActive (true);
			}

			UpdateSlider (slider.value);
		}
	}

	void UpdateSlider(float value){
		tooltip.text = "" + value;
		price.text = "" + (product.sellCoinPrice * value);
	}

	void SellProduct(){
		// ShowPopup must have run first, since the building is used here without a check.
		MGPaymentSystem.getInstance ().addCoins ((int)(slider.value) * product.sellCoinPrice);
		_currentBuilding.GetProduct (product).amount -= (int)slider.value;
		UpdateSliderRange (null);
		EventsManager.GetInstance ().AmountChanged ();
	}

	void purchaseSuccessful(){
	}

	void purchaseFailed(){
	}

	public void ClosePopup(){
		content.SetActive (false);
		EventsManager.GetInstance ().ShowBuildingButton (_currentBuilding, false);
	}
}
