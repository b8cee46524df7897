using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for a test: a cleared world, cleared PlayerPrefs and a data folder of its own,
/// and the objects a scene would hold, built under an inactive root and woken together.
/// </summary>
public partial class World : IDisposable
{
	public GameObject root;
	public readonly string dataPath;
	public GameController game;
	public Player player;
	public Fields fields;

	public World()
	{
		Host.Clear();
		dataPath = Path.Combine(Path.GetTempPath(), "farm-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		PlayerPrefs.DeleteAll();
		root = new GameObject("Scene");
		root.SetActive(false);
	}

	public void Dispose()
	{
		Host.Clear();
		Directory.Delete(dataPath, true);
	}

	/// <summary>
	/// As a new run of the program: everything unloaded and PlayerPrefs read again from the file.
	/// </summary>
	public void Restart()
	{
		Host.Clear();
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath + "-quit");
		PlayerPrefs.HasKey("");
		Directory.Delete(dataPath + "-quit", true);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		fields = null;
		root = new GameObject("Scene");
		root.SetActive(false);
	}

	public GameObject Make(string name, Transform parent = null, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent != null ? parent : root.transform, false);
		go.transform.localPosition = position;
		return go;
	}

	public T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
	{
		return Make(name, parent, position).AddComponent<T>();
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = true)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>
	/// The scene loads: every Awake and OnEnable runs; Start comes with the first frame.
	/// </summary>
	public void Wake()
	{
		root.SetActive(true);
	}

	/// <summary>
	/// EventsManager, GameController with its DelayedSell, VehiclesManager, TutorialManager and the
	/// player on foot.
	/// </summary>
	public void Core()
	{
		Add<EventsManager>("EventsManager");
		GameObject controller = Make("GameController");
		controller.AddComponent<DelayedSell>();
		game = controller.AddComponent<GameController>();
		Add<VehiclesManager>("VehiclesManager");
		Add<TutorialManager>("TutorialManager").steps = new GameObject[0];
		player = Add<Player>("Player", null, new Vector3(100, 0, 100));
		player.gameObject.tag = "Player";
		Box(player.gameObject, Vector3.one, false);
	}

	/// <summary>
	/// Wakes the scene and starts a new game in a new slot.
	/// </summary>
	public GameSlots.GameSlot WakeWithSlot()
	{
		Wake();
		GameSlots.GameSlot slot = game.gameSlots.CreateSlot();
		game.SetSlot(slot);
		return slot;
	}

	public static FarmProduct Product(string name, int weight = 1, int coinPrice = 10)
	{
		return Product<FarmProduct>(name, weight, coinPrice, null);
	}

	public static T Product<T>(string name, int weight, int coinPrice, Action<T> data) where T : FarmProduct
	{
		T product = Host.LoadAsset<T>(p => {
			p.name = name;
			p.productName = name;
			p.path = "Products/" + name;
			p.weight = weight;
			p.coinPrice = coinPrice;
			p.consumption = 1;
			if (data != null) data(p);
		});
		Resources.Register(product.path, product);
		return product;
	}

	public static FarmVehicleAction Action(FarmVehicleAction.FarmBuildingActions action)
	{
		return Host.LoadAsset<FarmVehicleAction>(a => { a.name = action.ToString(); a.action = action; });
	}

	public static T VehicleData<T>(string name, int capacity, params FarmProduct[] canPickUp) where T : FarmVehicle
	{
		FarmVehicleAction activate = Action(FarmVehicleAction.FarmBuildingActions.ACTIVATE);
		FarmVehicleAction deactivate = Action(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
		activate.deactivate = deactivate;
		return Host.LoadAsset<T>(v => {
			v.name = name;
			v.vehicleName = name;
			v.resourcesPath = "Vehicles/" + name;
			v.capacity = capacity;
			v.fuel = 100;
			v.aiSize = 4;
			v.canPickUp = canPickUp;
			v.actions = new[] { activate, deactivate };
			v.uiActions = new FarmVehicleAction[0];
		});
	}

	/// <summary>
	/// A tractor with player and AI driving, the AI's route tracker (off until StartAI) and a hitch
	/// two units behind it.
	/// </summary>
	public Vehicle Tractor(FarmVehicle data, Vector3 position)
	{
		GameObject go = Make(data.name, null, position);
		go.AddComponent<Rigidbody>();
		Vehicle vehicle = go.AddComponent<Vehicle>();
		vehicle.vehicleObject = data;
		CarController car = go.AddComponent<CarController>();
		car.vehicle = vehicle;
		for (int i = 0; i < 4; i++)
		{
			car.WheelMeshes[i] = Make("Wheel" + i, go.transform, new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f));
		}
		go.AddComponent<CarUserControl>();
		CarAIControl ai = go.AddComponent<CarAIControl>();
		ai.rayCastPosition = go.transform;
		WaypointProgressTracker tracker = go.AddComponent<WaypointProgressTracker>();
		tracker.control = ai;
		tracker.target = Make(data.name + "Target", null, position + new Vector3(0, 0, 4)).transform;
		tracker.enabled = false;
		VehicleConnection connection = go.AddComponent<VehicleConnection>();
		connection.staticAnchor = Make("Hitch", go.transform, new Vector3(0, 0, -2)).transform;
		connection.dynamicAnchor = connection.staticAnchor;
		return vehicle;
	}

	/// <summary>
	/// A tool that follows the hitch rigidly (FIXED), its drawbar one unit ahead of it.
	/// </summary>
	public FieldTool Tool(FarmVehicle data, Vector3 position)
	{
		GameObject go = Make(data.name, null, position);
		go.AddComponent<Rigidbody>();
		FieldTool tool = go.AddComponent<FieldTool>();
		tool.vehicleObject = data;
		tool.currentConnectionType = FieldTool.ToolConectionType.FIXED;
		tool.connectionObject = Make("Drawbar", go.transform, new Vector3(0, 0, 1));
		return tool;
	}

	/// <summary>
	/// The tool's working part: a Tool behaviour fed by a ToolCollider box under the tool.
	/// </summary>
	public T Working<T>(FieldTool tool, Vector3 size) where T : Tool
	{
		T part = tool.gameObject.AddComponent<T>();
		GameObject collider = Make("Working", tool.transform);
		Box(collider, size);
		collider.AddComponent<ToolCollider>().parent = part;
		return part;
	}

	/// <summary>
	/// The shared plant renderers ("Plants") with the field products, and the AI route over a field
	/// at the origin: lane ends at the corners of 24 x 26.
	/// </summary>
	public Plants Plants(FarmProduct corn, FarmProduct wheat = null, FarmProduct rape = null, FarmProduct grass = null)
	{
		Plants plants = Add<Plants>("Plants");
		plants.corn = corn;
		plants.wheat = wheat;
		plants.rape = rape;
		plants.grass = grass;
		GameObject waypoints = Make("Waypoints");
		WaypointCircuit circuit = waypoints.AddComponent<WaypointCircuit>();
		Vector3[] corners = { new Vector3(-12, 0, -13), new Vector3(-12, 0, 13), new Vector3(12, 0, 13), new Vector3(12, 0, -13) };
		circuit.Waypoints = new Transform[4];
		circuit.WaypointsX = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			circuit.Waypoints[i] = Make("Waypoint" + i, waypoints.transform, corners[i]).transform;
			circuit.WaypointsX[i] = Make("WaypointX" + i, waypoints.transform, new Vector3(corners[i].z, 0, corners[i].x)).transform;
		}
		plants.waypoints = waypoints.transform;
		return plants;
	}

	/// <summary>
	/// A field tagged "Field" with its trigger box, unlocked by its own flag unless told otherwise,
	/// and one Plant child per position; the "Fields" object lists it.
	/// </summary>
	public Field Field(int index, Vector3[] plantPositions, bool unlocked = true, Vector3 size = default(Vector3))
	{
		FarmField farmField = Host.LoadAsset<FarmField>(f => { f.name = "Field" + index; f.index = index; f.coinPrice = 500; });
		GameObject go = Make("Field" + index);
		go.tag = "Field";
		Box(go, size == default(Vector3) ? new Vector3(24, 2, 26) : size);
		Field field = go.AddComponent<Field>();
		field.index = index;
		field.isUnlocked = unlocked;
		field.fieldObject = farmField;
		field.ctrlTexture = new Texture2D(8, 8);
		field.texture = new RenderTexture(8, 8, 0);
		PlantsData plantsData = Add<PlantsData>("FieldPlants", go.transform);
		plantsData.currentField = field;
		field.plants = plantsData;
		for (int i = 0; i < plantPositions.Length; i++)
		{
			GameObject place = Make("Plant" + i, plantsData.transform, plantPositions[i]);
			place.tag = "Plant";
			Box(place, new Vector3(0.5f, 1, 0.5f));
			place.AddComponent<Plant>().index = i;
		}
		if (fields == null)
		{
			fields = Add<Fields>("Fields");
			fields.fields = new Field[0];
		}
		Field[] list = new Field[fields.fields.Length + 1];
		fields.fields.CopyTo(list, 0);
		list[list.Length - 1] = field;
		fields.fields = list;
		return field;
	}
}
