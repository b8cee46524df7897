/*
 * Builds the trade side of a test world: building and upgrade assets, animals, building actions, a
 * truck, and the popup UI that shows them. Each asset comes from Host.LoadAsset with a callback
 * that fills its fields. Building and Upgrade set their defaults first and run the caller's data
 * callback last, so a test can override any default. Popups builds both popups closed, with their
 * prefabs kept in inactive holders.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class World
{
	/// <summary>
	/// A building asset holding each product under its own key, with no animals, upgrades or actions
	/// unless data sets them.
	/// </summary>
	public static T Building<T>(string name, int capacity, Action<T> data, params FarmProduct[] stock) where T : FarmBuilding
	{
		// The defaults come first and data runs last, so a caller can, for example, give the
		// building animals or actions in place of the empty arrays.
		return Host.LoadAsset<T>(b => {
			b.name = b.buildingName = name;
			b.capacity = capacity;
			b.animals = new FarmAnimal[0];
			b.upgrades = new FarmBuildingUpgrade[0];
			b.actions = new FarmBuilding.FarmBuildingActionData[0];
			foreach (FarmProduct p in stock)
			{
				// The key is the building name followed by the product name: "Barn" storing "Corn"
				// gives "BarnCorn".
				b.buildingProducts.Add(new BuildingProduct { buildingProductName = name + p.name, farmProduct = p });
			}
			if (data != null) data(b);
		});
	}

	public static FarmBuilding Building(string name, int capacity, params FarmProduct[] stock)
	{
		return Building<FarmBuilding>(name, capacity, null, stock);
	}

	/// <summary>
	/// A coin upgrade; levels come as price, value pairs, none makes it single-step.
	/// </summary>
	public static T Upgrade<T>(string key, FarmBuildingUpgrade.FarmBuildingUpgradeTypes type, Action<T> data, params int[] levels) where T : FarmBuildingUpgrade
	{
		return Host.LoadAsset<T>(u => {
			u.name = u.inappKey = key;
			u.upgradeType = type;
			// Levels are read as pairs: (100, 2, 300, 5) gives level 1 at price 100 with value 2,
			// and level 2 at price 300 with value 5. With no pairs, hasLevels is false and there
			// are no levels.
			u.hasLevels = levels.Length > 0;
			u.upgradeLevels = new FarmBuildingUpgrade.FarmBuildingUpgradeLevel[levels.Length / 2];
			for (int i = 0; i < u.upgradeLevels.Length; i++)
			{
				u.upgradeLevels[i] = new FarmBuildingUpgrade.FarmBuildingUpgradeLevel { level = i + 1, price = levels[2 * i], value = levels[2 * i + 1] };
			}
			if (data != null) data(u);
		});
	}

	public static FarmAnimal Animal(string name, int weight = 1)
	{
		// An animal is a product with coin price 100, refresh time 60, and nothing consumed or
		// produced unless a test adds it.
		return Product<FarmAnimal>(name, weight, 100, a => {
			a.refreshTime = 60;
			a.consume = new FarmAnimal.FarmProductConsume[0];
			a.produce = new FarmAnimal.FarmProductProduce[0];
		});
	}

	/// <summary>
	/// A cow shed upgrade giving that many places to the animal.
	/// </summary>
	public static CowShedBuildingUpgrade Places(FarmAnimal animal, int places)
	{
		// No level pairs are passed, so the upgrade is single-step and its value holds the places.
		// A cow gets the key "CowPlaces".
		return Upgrade<CowShedBuildingUpgrade>(animal.name + "Places", FarmBuildingUpgrade.FarmBuildingUpgradeTypes.ANIMAL, u => { u.animalType = animal; u.value = places; });
	}

	public static FarmBuilding.FarmBuildingActionData Act(FarmBuildingAction.FarmBuildingActions action, FarmProduct product = null)
	{
		// Each call loads a new FarmBuildingAction asset; actionName is the enum member's name.
		return new FarmBuilding.FarmBuildingActionData {
			actionName = action.ToString(),
			product = product,
			action = Host.LoadAsset<FarmBuildingAction>(a => a.action = action)
		};
	}

	public Vehicle Truck(int capacity, params FarmProduct[] canPickUp)
	{
		// It is built like a tractor but placed at z = 50, away from the field and from the tool
		// at z = -20.
		return Tractor(VehicleData<FarmCar>("Truck", capacity, canPickUp), new Vector3(0, 0, 50));
	}

	/// <summary>
	/// Sets every UI field of a ProductDealerBox on that object.
	/// </summary>
	public ProductDealerBox DealerBox(GameObject go, FarmProduct product)
	{
		// Each part is a child of go, so a copy of go carries all of them.
		ProductDealerBox box = go.AddComponent<ProductDealerBox>();
		Transform t = go.transform;
		box.product = product;
		box.buyButton = Add<Button>("Buy", t).gameObject;
		box.sellButton = Add<Button>("Sell", t).gameObject;
		box.loadButton = Add<Button>("Load", t).gameObject;
		box.unloadButton = Add<Button>("Unload", t).gameObject;
		box.instockObject = Make("InStock", t);
		box.overlay = Make("Overlay", t);
		box.instockText = Add<Text>("InStockText", t);
		box.productName = Add<Text>("Name", t);
		box.productIcon = Add<Image>("Icon", t);
		box.buyPrice = Add<Text>("BuyPrice", t);
		box.sellPrice = Add<Text>("SellPrice", t);
		box.tooltip = Add<Text>("Tooltip", t);
		box.slider = Add<Slider>("Slider", t);
		return box;
	}

	/// <summary>
	/// An active object under an inactive holder outside the scene, as a prefab.
	/// </summary>
	public static GameObject Prefab(string name)
	{
		// The holder is not parented to root, so Wake leaves it inactive; go itself stays active
		// and only its holder keeps it out of the active hierarchy.
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject go = new GameObject(name);
		go.transform.SetParent(holder.transform, false);
		go.AddComponent<RectTransform>();
		return go;
	}

	/// <summary>
	/// The HUD, the "BuildingPopup" (closed) with its action button prefab, product list (hidden) and
	/// dealer box prefab, and the "SellProduct" box (closed).
	/// </summary>
	public BuildingPopup Popups(FarmProduct shown)
	{
		HUD();
		BuildingPopup popup = Ui<BuildingPopup>("BuildingPopup");
		Transform t = popup.transform;
		popup.content = Make("Content", t);
		// The content is hidden, so the popup starts closed.
		popup.content.SetActive(false);
		popup.header = Ui<Text>("Header", popup.content.transform);
		// The button prefab gets a child Text to serve as its label.
		popup.actionButton = Prefab("Action").AddComponent<Button>();
		Make("Label", popup.actionButton.transform).AddComponent<Text>();
		popup.actionsContent = Ui<RectTransform>("Actions", t);
		popup.noAnimalSpacePopup = Make("NoSpace", t);
		popup.noAnimalSpacePopup.SetActive(false);
		SelectGenericPopup select = popup.selectPopup = Ui<SelectGenericPopup>("Select", t, false);
		select.header = Ui<Text>("Header", select.transform);
		select.content = Ui<RectTransform>("Boxes", select.transform).gameObject;
		// The product box prefab is a dealer box for the shown product; its RectTransform is the
		// one Prefab added.
		select.productBox = DealerBox(Prefab("ProductBox"), shown).GetComponent<RectTransform>();

		SellProductBox sell = Ui<SellProductBox>("SellProduct");
		sell.content = Make("Content", sell.transform);
		sell.content.SetActive(false);
		// t now points at the sell content, so the fields below go inside it rather than directly
		// under the box.
		t = sell.content.transform;
		sell.sellButton = Add<Button>("Sell", t).gameObject;
		sell.price = Add<Text>("Price", t);
		sell.slider = Add<Slider>("Slider", t);
		sell.tooltip = Add<Text>("Tooltip", t);
		sell.overlay = Make("Overlay", t);
		sell.icon = Add<Image>("Icon", t);
		sell.productName = Add<Text>("Name", t);
		return popup;
	}
}
