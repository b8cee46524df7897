/*
 * Wires the HUD buttons in Awake and follows EventsManager's show and hide events while enabled. A
 * building event stores the building for the building button, and a field event stores the field
 * and shows its price for the buy popup. The newspaper event reads GameController's current event.
 * Clicks act on the stored building or field, so each button works on whatever its latest show
 * event passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD: building button, field popup and newspaper, shown and hidden through EventsManager;
/// found by the scene object name "UIControl".
/// </summary>
public class UIControl : MonoBehaviour {

	public bool isMenuOpen;

	public Button buildingButton;

	public GameObject fieldPopup;
	public Text fieldPrice;
	public Button fieldBuyButton;

	public GameObject newspaperPopup;
	public Text newspaperText;
	public Button newspaperUpgradeButton;

	private FarmBuilding _currentBuilding;
	private FarmField _currentField;

	private static UIControl _instance = null;

	public static UIControl GetInstance()
	{
		if (_instance == null) {
			_instance = GameObject.Find ("UIControl").GetComponent<UIControl> ();
		}
		return _instance;
	}

	void Awake()
	{
		// Listeners are cleared first so each button ends up with only the handler added here.
		buildingButton.onClick.RemoveAllListeners ();
		buildingButton.onClick.AddListener (() => {
			// Reads _currentBuilding at click time, so the building from the latest
			// ShowBuildingButton is the one shown.
			EventsManager.GetInstance ().ShowBuildingPopup (_currentBuilding);
		});

		fieldBuyButton.onClick.RemoveAllListeners ();
		fieldBuyButton.onClick.AddListener (() => {
			BuyField ();
		});

		newspaperUpgradeButton.onClick.RemoveAllListeners ();
		newspaperUpgradeButton.onClick.AddListener (() => {
			BuyNewspaperUpgrade ();
		});
	}

	void OnEnable()
	{
		EventsManager.OnShowBuildingButtonAction += ShowBuildingButton;
		EventsManager.OnHideBuildingButtonAction += HideBuildingButton;
		EventsManager.OnShowFieldPopupAction += ShowFieldPopup;
		EventsManager.OnHideFieldPopupAction += HideFieldPopup;
		EventsManager.OnShowNewspaperPopup += ShowNewspaper;
	}

	void OnDisable()
	{
		EventsManager.OnShowBuildingButtonAction -= ShowBuildingButton;
		EventsManager.OnHideBuildingButtonAction -= HideBuildingButton;
		EventsManager.OnShowFieldPopupAction -= ShowFieldPopup;
		EventsManager.OnHideFieldPopupAction -= HideFieldPopup;
		EventsManager.OnShowNewspaperPopup -= ShowNewspaper;
	}

	/// <summary>
	/// The isGeneric flag is not used here, and the building stays stored after the button is
	/// hidden.
	/// </summary>
	void ShowBuildingButton(FarmBuilding building, bool isGeneric)
	{
		_currentBuilding = building;
		buildingButton.gameObject.SetActive (true);
	}

	void HideBuildingButton(FarmBuilding building)
	{
		buildingButton.gameObject.SetActive (false);
	}

	void ShowFieldPopup(FarmField field)
	{
		_currentField = field;
		// The shown price is the asset's coinPrice, the same amount BuyField charges.
		fieldPrice.text = field.coinPrice.ToString ();
		fieldPopup.SetActive (true);
	}

	void HideFieldPopup()
	{
		fieldPopup.SetActive (false);
	}

	/// <summary>
	/// The popup closes once the field is bought; without the coins it stays open.
	/// </summary>
	void BuyField()
	{
		// Buy goes through Inapp: a coin field is charged only when the slot's coins cover the
		// price, and success shows up as IsUnlocked.
		_currentField.Buy (1, _currentField.coinPrice);
		if (_currentField.IsUnlocked) {
			HideFieldPopup ();
		}
	}

	/// <summary>
	/// Shows the current event's text, with a buy button when its newspaper text names an upgrade.
	/// </summary>
	void ShowNewspaper()
	{
		FarmEvent currentEvent = GameController.getInstance ().currentEvent;
		if (currentEvent != null) {
			newspaperText.text = currentEvent.GetText ();
			newspaperUpgradeButton.gameObject.SetActive (currentEvent.newspaperText != null && currentEvent.newspaperText.upgrade != null);
		} else {
			newspaperText.text = string.Empty;
			newspaperUpgradeButton.gameObject.SetActive (false);
		}
		newspaperPopup.SetActive (true);
	}

	void BuyNewspaperUpgrade()
	{
		// Reached only through the button, which ShowNewspaper shows only when this chain is set;
		// one unit is charged at the upgrade's own GetPrice.
		FarmBuildingUpgrade upgrade = GameController.getInstance ().currentEvent.newspaperText.upgrade;
		upgrade.Buy (1, upgrade.GetPrice ());
	}
}
