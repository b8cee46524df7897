using UnityEngine;

/// <summary>
/// Field 1 at the origin with its tiles in a row along x, and a tool (hitched to a tractor when
/// asked) that drives over them.
/// </summary>
public partial class World
{
	public Field farm;
	public Plant[] tiles;
	public FieldTool rig;
	public Vehicle rigTractor;
	public FarmProduct corn, wheat, grass;

	/// <summary>
	/// Core, the shared plant renderers and field 1 with one tile per x (z = 0), not yet woken.
	/// </summary>
	public Plants Farm(params float[] xs)
	{
		Core();
		corn = Product("Corn");
		wheat = Product("Wheat");
		grass = Product("Grass");
		Plants plants = Plants(corn, wheat, Product("Rape"), grass);
		Vector3[] at = new Vector3[xs.Length];
		for (int i = 0; i < xs.Length; i++)
		{
			at[i] = new Vector3(xs[i], 0, 0);
			Make("Renderer" + i, plants.transform).AddComponent<MeshRenderer>();
		}
		farm = Field(1, at);
		return plants;
	}

	/// <summary>
	/// A tool off the field (z = -20) with its working box, and a tractor to hitch it to unless
	/// tractorCapacity is negative.
	/// </summary>
	public T Rig<T>(Vector3 size, int toolCapacity = 0, int tractorCapacity = -1) where T : Tool
	{
		rig = Tool(VehicleData<FarmTool>(typeof(T).Name, toolCapacity), new Vector3(0, 0, -20));
		if (tractorCapacity >= 0)
		{
			rigTractor = Tractor(VehicleData<FarmCar>("Tractor", tractorCapacity), new Vector3(0, 0, -17));
		}
		return Working<T>(rig, size);
	}

	/// <summary>
	/// Wakes in a new slot, hitches the tool and runs the first frame, which loads the field.
	/// </summary>
	public GameSlots.GameSlot OpenFarm()
	{
		GameSlots.GameSlot slot = WakeWithSlot();
		if (rigTractor != null) rigTractor.AttachTool(rig);
		Host.Frame();
		tiles = farm.plants.plants.ToArray();
		return slot;
	}

	/// <summary>
	/// The tile as a save would hold it: its data set in place and its product looked up again.
	/// </summary>
	public Plant Tile(int i, Plant.PlantTypes type, int stage, int quantity = 1, bool fertilized = false)
	{
		Field.PlantData d = tiles[i].currentData;
		d.plantType = type;
		d.plantStage = stage;
		d.quantity = quantity;
		d.isFertilized = fertilized;
		tiles[i].SetPlantData(d);
		return tiles[i];
	}

	public void RigOn()
	{
		rig.SendAction(FarmVehicleAction.FarmBuildingActions.ACTIVATE);
	}

	/// <summary>
	/// Puts the tool's centre at (x, 0, 0), through its tractor when hitched, and runs a frame.
	/// </summary>
	public void DriveTo(float x)
	{
		if (rigTractor != null) rigTractor.transform.position = new Vector3(x, 0, 3);
		else rig.transform.position = new Vector3(x, 0, 0);
		Host.Frame();
	}

	public static FarmBuildingUpgrade AIUpgrade(string name)
	{
		FarmBuildingUpgrade u = Host.LoadAsset<FarmBuildingUpgrade>(x => { x.name = name; x.inappKey = name; x.hasLevels = false; x.coinPrice = 100; });
		Resources.Register("BuildingUpgrades/" + name, u);
		return u;
	}

	public static FarmBuilding Store(string name, FarmProduct product)
	{
		return Host.LoadAsset<FarmBuilding>(b => {
			b.name = name;
			b.buildingName = name;
			b.capacity = 1000;
			b.upgrades = new FarmBuildingUpgrade[0];
			b.buildingProducts.Add(new BuildingProduct { buildingProductName = name + product.name, farmProduct = product });
		});
	}
}
