using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class World
{
	/// <summary>
	/// A Checkboxes set (DEFAULT) on a child of the owner, each Checkbox box on a child of that,
	/// two units apart along x.
	/// </summary>
	public Checkboxes Checks(Transform owner, int count = 1)
	{
		Checkboxes set = Add<Checkboxes>("Checkboxes", owner);
		set.checkboxesSet = new[] { new Checkboxes.CheckBoxesSet() };
		for (int i = 0; i < count; i++)
		{
			GameObject c = Make("Checkbox" + i, set.transform, new Vector3(2 * i, 0, 0));
			Box(c, Vector3.one * 0.5f);
			set.checkboxesSet[0].checkboxes.Add(c.AddComponent<Checkbox>());
		}
		return set;
	}

	public static FarmBuilding Depot(int capacity, params FarmProduct[] stock)
	{
		return Host.LoadAsset<FarmBuilding>(b => {
			b.name = b.buildingName = "Depot";
			b.capacity = capacity;
			b.animals = new FarmAnimal[0];
			b.upgrades = new FarmBuildingUpgrade[0];
			foreach (FarmProduct p in stock)
			{
				b.buildingProducts.Add(new BuildingProduct { buildingProductName = "Depot" + p.name, farmProduct = p });
			}
		});
	}

	/// <summary>
	/// A building's trigger zone (4 x 2 x 4) that takes any checkbox.
	/// </summary>
	public T BuildingZone<T>(FarmBuilding building, Vector3 position) where T : BuildingTrigger
	{
		GameObject go = Make(typeof(T).Name, null, position);
		Box(go, new Vector3(4, 2, 4));
		T trigger = go.AddComponent<T>();
		trigger.building = building;
		trigger.acceptedTags = new BuildingTrigger.TriggerTypes[0];
		trigger.productsGet = new List<FarmProduct>();
		trigger.productsPut = new List<FarmProduct>();
		return trigger;
	}

	/// <summary>
	/// Moves the vehicle to the spot and runs a second of frames.
	/// </summary>
	public static void DriveTo(Vehicle vehicle, Vector3 position)
	{
		vehicle.transform.position = position;
		Host.Run(1);
	}

	/// <summary>
	/// A prefab: an active object under an inactive holder outside the scene.
	/// </summary>
	public static GameObject Template(string name)
	{
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		GameObject go = new GameObject(name);
		go.transform.SetParent(holder.transform, false);
		return go;
	}

	/// <summary>
	/// BuildingPopup with its SelectGenericPopup, whose ProductDealerBox template shows the product.
	/// </summary>
	public BuildingPopup DealerPopup(FarmProduct shown)
	{
		BuildingPopup popup = Add<BuildingPopup>("BuildingPopup");
		popup.content = Make("Content", popup.transform);
		popup.header = Add<Text>("Header", popup.transform);
		popup.actionButton = Add<Button>("Action", popup.transform);
		popup.actionsContent = Make("Actions", popup.transform).AddComponent<RectTransform>();
		popup.noAnimalSpacePopup = Make("NoSpace", popup.transform);
		SelectGenericPopup select = popup.selectPopup = Add<SelectGenericPopup>("Select", popup.transform);
		select.header = Add<Text>("Header", select.transform);
		select.content = Make("Boxes", select.transform);
		select.content.AddComponent<RectTransform>();
		select.gameObject.SetActive(false);
		ProductDealerBox box = Template("ProductBox").AddComponent<RectTransform>().gameObject.AddComponent<ProductDealerBox>();
		Transform t = box.transform;
		box.product = shown;
		box.buyButton = Add<Button>("Buy", t).gameObject;
		box.sellButton = Add<Button>("Sell", t).gameObject;
		box.loadButton = Add<Button>("Load", t).gameObject;
		box.unloadButton = Add<Button>("Unload", t).gameObject;
		box.instockObject = Make("InStock", t);
		box.overlay = Make("Overlay", t);
		box.instockText = Add<Text>("InStockText", t);
		box.productName = Add<Text>("Name", t);
		box.buyPrice = Add<Text>("BuyPrice", t);
		box.sellPrice = Add<Text>("SellPrice", t);
		box.tooltip = Add<Text>("Tooltip", t);
		box.productIcon = Add<Image>("Icon", t);
		box.slider = Add<Slider>("Slider", t);
		select.productBox = (RectTransform)t;
		return popup;
	}
}
