/*
 * Turns EventsManager's building events into a popup. ShowPopup fills the header and rebuilds one
 * button per building action, and each button hands its action to MakeAction, which opens either
 * the sell box or the shared select popup with a product list and a box type. The building on show
 * is kept in _currentBuilding, which MakeAction reads, so ShowPopup or ShowLoadPopup must run
 * before any action button is pressed. The event handlers are attached only while the component is
 * enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A building's popup with its actions, and the product lists they open; found by the scene
/// object name "BuildingPopup".
/// </summary>
public class BuildingPopup : MonoBehaviour {

	public GameObject content;
	public Text header;
	/// <summary>
	/// Template copied for each of the building's actions; kept outside actionsContent.
	/// </summary>
	public Button actionButton;
	public RectTransform actionsContent;
	public SelectGenericPopup selectPopup;
	public GameObject noAnimalSpacePopup;

	private FarmBuilding _currentBuilding;

	/// <summary>
	/// Cached on the first GetInstance call; the lookup by name runs only while the cache is null.
	/// </summary>
	private static BuildingPopup _instance = null;

	public static BuildingPopup GetInstance()
	{
		if (_instance == null) {
			_instance = GameObject.Find ("BuildingPopup").GetComponent<BuildingPopup> ();
		}
		return _instance;
	}

	/// <summary>
	/// Attaching here and detaching in OnDisable means a disabled popup does not react to the
	/// static EventsManager events.
	/// </summary>
	void OnEnable()
	{
		EventsManager.OnShowBuildingPopupAction += ShowPopup;
		EventsManager.OnHideBuildingPopupAction += ClosePopup;
		EventsManager.OnShowBuildingLoadPopupAction += ShowLoadPopup;
	}

	void OnDisable()
	{
		EventsManager.OnShowBuildingPopupAction -= ShowPopup;
		EventsManager.OnHideBuildingPopupAction -= ClosePopup;
		EventsManager.OnShowBuildingLoadPopupAction -= ShowLoadPopup;
	}

	/// <summary>
	/// A null building closes the popup.
	/// </summary>
	void ShowPopup(FarmBuilding building)
	{
		if (building == null) {
			ClosePopup ();
			return;
		}
		_currentBuilding = building;
		header.text = building.buildingName;

		// Removes the previous building's buttons, so buttons do not pile up when the popup is
		// opened again.
		for (int i = actionsContent.childCount - 1; i >= 0; i--) {
			Destroy (actionsContent.GetChild (i).gameObject);
		}
		foreach (FarmBuilding.FarmBuildingActionData action in building.actions) {
			// Each listener captures this local of its own iteration, so a click runs the action
			// of the button that was pressed.
			FarmBuilding.FarmBuildingActionData buildingAction = action;
			Button button = Instantiate (actionButton);
			button.transform.SetParent (actionsContent, false);
			button.GetComponentInChildren<Text> ().text = action.actionName;
			button.onClick.AddListener (() => {
				MakeAction (buildingAction);
			});
			// Each copy is switched on explicitly, so it shows whatever the template's own active
			// state is.
			button.gameObject.SetActive (true);
		}
		content.SetActive (true);
	}

	void MakeAction(FarmBuilding.FarmBuildingActionData action)
	{
		// The inner field is the action asset's enum; an action of any other kind does nothing.
		switch (action.action.action) {
		case FarmBuildingAction.FarmBuildingActions.SELL:
			SellProductBox.GetInstance ().ShowPopup (action.product, _currentBuilding);
			break;

		// GET and PUT share one path: the building's stored products go to a FARM-type select
		// popup.
		case FarmBuildingAction.FarmBuildingActions.GET:
		case FarmBuildingAction.FarmBuildingActions.PUT:
			List<FarmProduct> products = new List<FarmProduct> ();
			foreach (BuildingProduct p in _currentBuilding.buildingProducts) {
				products.Add (p.farmProduct);
			}
			ShowSelectPopup (_currentBuilding, products, ProductDealerBox.BoxType.FARM);
			break;

		case FarmBuildingAction.FarmBuildingActions.BUY:
			// BUY puts a new list of the products the building sells into a STORE-type select
			// popup.
			ShowSelectPopup (_currentBuilding, new List<FarmProduct> (_currentBuilding.sellProducts), ProductDealerBox.BoxType.STORE);
			break;
		}
	}

	void ShowLoadPopup(FarmBuilding building, List<FarmProduct> products, bool isGetPanelGeneric)
	{
		_currentBuilding = building;
		if (isGetPanelGeneric) {
			ShowSelectPopup (building, products, ProductDealerBox.BoxType.FARM);
		} else {
			ShowSelectPopup (building, products, ProductDealerBox.BoxType.STORE);
		}
	}

	void ShowSelectPopup(FarmBuilding building, List<FarmProduct> products, ProductDealerBox.BoxType boxType)
	{
		// The select popup is activated before GeneratePopup fills it.
		selectPopup.gameObject.SetActive (true);
		selectPopup.GeneratePopup (building, products, boxType);
	}

	public void ClosePopup()
	{
		// Closing hides both the action list and any open select popup; the action buttons stay
		// until the next ShowPopup.
		content.SetActive (false);
		selectPopup.gameObject.SetActive (false);
	}

	public void ShowNoAnimalSpacePopup()
	{
		noAnimalSpacePopup.SetActive (true);
	}
}
