// The start of the game on the engine stand-in (stubs/). Unity would load the scene and run the
// frames; here this program does that part and no more: it builds the objects the game's scene
// holds, with the fields the scene sets, presses what the player would press, and runs frames.
// Everything that happens in between is the game's own code (src/).
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

static class Program
{
	static GameObject scene;

	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent != null ? parent : scene.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}

	static BoxCollider Trigger(GameObject go, Vector3 size)
	{
		BoxCollider collider = go.AddComponent<BoxCollider>();
		collider.size = size;
		collider.isTrigger = true;
		return collider;
	}

	static int Main()
	{
		// The scene is built inactive and woken at once, as Unity loads it.
		scene = new GameObject("Scene");
		scene.SetActive(false);

		// Assets.
		FarmProduct corn = Host.LoadAsset<FarmProduct>(p => { p.name = "Corn"; p.productName = "Corn"; p.path = "Products/Corn"; p.weight = 1; p.coinPrice = 10; });
		FarmProduct cornSeed = Host.LoadAsset<FarmProduct>(p => { p.name = "CornSeed"; p.productName = "Corn seed"; p.path = "Products/CornSeed"; p.weight = 1; p.consumption = 1; p.production = 12; p.coinPrice = 4; });
		Resources.Register(corn.path, corn);
		Resources.Register(cornSeed.path, cornSeed);
		FarmVehicleAction activate = Host.LoadAsset<FarmVehicleAction>(a => { a.name = "Activate"; a.action = FarmVehicleAction.FarmBuildingActions.ACTIVATE; });
		FarmVehicleAction deactivate = Host.LoadAsset<FarmVehicleAction>(a => { a.name = "Deactivate"; a.action = FarmVehicleAction.FarmBuildingActions.DEACTIVATE; });
		FarmVehicle tractorData = Host.LoadAsset<FarmCar>(v => { v.name = "Tractor"; v.vehicleName = "Tractor"; v.resourcesPath = "Vehicles/Tractor"; v.fuel = 100; v.canPickUp = new FarmProduct[0]; v.actions = new[] { activate, deactivate }; v.uiActions = new FarmVehicleAction[0]; });
		FarmVehicle seederData = Host.LoadAsset<FarmTool>(v => { v.name = "Seeder"; v.vehicleName = "Seeder"; v.resourcesPath = "Vehicles/Seeder"; v.capacity = 200; v.aiSize = 4; v.canPickUp = new[] { cornSeed }; v.actions = new[] { activate, deactivate }; v.uiActions = new FarmVehicleAction[0]; });
		FarmField farmField = Host.LoadAsset<FarmField>(f => { f.name = "Field1"; f.index = 1; f.coinPrice = 500; });

		// Managers and the menu's new-game button.
		Make("EventsManager", null, Vector3.zero).AddComponent<EventsManager>();
		GameObject gameController = Make("GameController", null, Vector3.zero);
		gameController.AddComponent<DelayedSell>();
		gameController.AddComponent<GameController>();
		Make("VehiclesManager", null, Vector3.zero).AddComponent<VehiclesManager>();
		GameObject newSlotButton = Make("NewSlotButton", null, Vector3.zero);
		newSlotButton.AddComponent<Button>();
		newSlotButton.AddComponent<NewSlotButton>();

		// The field: 24 wide along x, 26 long along z, with a 6 x 6 grid of plant places.
		GameObject fieldObject = Make("Field1", null, new Vector3(0, 0, 0));
		fieldObject.tag = "Field";
		Trigger(fieldObject, new Vector3(24, 2, 26));
		Field field = fieldObject.AddComponent<Field>();
		field.index = 1;
		field.isUnlocked = true;
		field.fieldObject = farmField;
		field.ctrlTexture = new Texture2D(64, 64);
		field.texture = new RenderTexture(64, 64, 0);
		GameObject fieldPlants = Make("Plants1", fieldObject.transform, Vector3.zero);
		PlantsData plantsData = fieldPlants.AddComponent<PlantsData>();
		plantsData.currentField = field;
		field.plants = plantsData;
		for (int i = 0; i < 36; i++)
		{
			GameObject place = Make("Plant" + i, fieldPlants.transform, new Vector3(-10 + (i % 6) * 4, 0, -10 + (i / 6) * 4));
			place.tag = "Plant";
			Trigger(place, new Vector3(0.5f, 1, 0.5f));
			place.AddComponent<Plant>().index = i;
		}
		Fields fields = Make("Fields", null, Vector3.zero).AddComponent<Fields>();
		fields.fields = new[] { field };

		// The shared plant renderers and the AI route over the field: lane ends at its corners.
		Plants plants = Make("Plants", null, Vector3.zero).AddComponent<Plants>();
		plants.corn = plants.wheat = plants.rape = plants.grass = corn;
		GameObject waypoints = Make("Waypoints", null, Vector3.zero);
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

		// The player, and a tractor south of the field, facing it.
		GameObject playerObject = Make("Player", null, new Vector3(16, 0, -22));
		playerObject.tag = "Player";
		Player player = playerObject.AddComponent<Player>();

		GameObject tractorObject = Make("Tractor", null, new Vector3(12, 0, -20));
		tractorObject.AddComponent<Rigidbody>();
		Vehicle tractor = tractorObject.AddComponent<Vehicle>();
		tractor.vehicleObject = tractorData;
		tractor.currentFuel = 100;
		CarController car = tractorObject.AddComponent<CarController>();
		car.vehicle = tractor;
		for (int i = 0; i < 4; i++)
		{
			car.WheelMeshes[i] = Make("Wheel" + i, tractorObject.transform, new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f));
		}
		tractorObject.AddComponent<CarUserControl>();
		CarAIControl ai = tractorObject.AddComponent<CarAIControl>();
		ai.rayCastPosition = tractorObject.transform;
		WaypointProgressTracker tracker = tractorObject.AddComponent<WaypointProgressTracker>();
		tracker.control = ai;
		tracker.target = Make("TractorTarget", null, new Vector3(12, 0, -16)).transform;
		tracker.enabled = false;
		VehicleConnection connection = tractorObject.AddComponent<VehicleConnection>();
		connection.staticAnchor = Make("Hitch", tractorObject.transform, new Vector3(0, 0, -2)).transform;
		connection.dynamicAnchor = connection.staticAnchor;

		// The seeder behind it, with seed in its cargo; its collider finds the plants.
		GameObject seederObject = Make("Seeder", null, new Vector3(12, 0, -23));
		seederObject.AddComponent<Rigidbody>();
		FieldTool seeder = seederObject.AddComponent<FieldTool>();
		seeder.vehicleObject = seederData;
		seeder.currentToolType = FieldTool.ToolTypes.SEEDER;
		seeder.currentConnectionType = FieldTool.ToolConectionType.FIXED;
		seeder.connectionObject = Make("Drawbar", seederObject.transform, new Vector3(0, 0, 1)).transform.gameObject;
		seeder.cargo.Add(new CargoProduct { farmProdut = cornSeed, amount = 100 });
		ToolSeeder seeding = seederObject.AddComponent<ToolSeeder>();
		GameObject coulters = Make("Coulters", seederObject.transform, Vector3.zero);
		Trigger(coulters, new Vector3(4, 1, 1));
		coulters.AddComponent<ToolCollider>().parent = seeding;

		scene.SetActive(true);

		// The player starts a new game, gets on the tractor, hitches the seeder and lets the AI
		// work the field.
		newSlotButton.GetComponent<Button>().onClick.Invoke();
		player.EnterVehicle(tractor);
		tractor.AttachTool(seeder);
		tractor.StartAI();

		int frames = 0;
		while (tractor.isAIController && frames < 30000)
		{
			Host.Frame();
			frames++;
		}

		int seeded = 0;
		foreach (Field.PlantData plant in field.allPlants)
		{
			if (plant.plantType == Plant.PlantTypes.CORN)
			{
				seeded++;
			}
		}
		CargoProduct seedLeft = seeder.GetCargo(cornSeed);
		GameSlots.GameSlot slot = GameController.getInstance().gameSlots.GetSlots().Find(s => s.slotNumber == GameController.getInstance().currentSlot);
		Console.WriteLine("Slot " + slot.visibleSlotNumber + " (number " + GameController.getInstance().currentSlot + "), coins: " + slot.coins);
		Console.WriteLine("AI " + (tractor.isAIController ? "still driving" : "stopped") + " after " + Time.time.ToString("0.0") + " s at " + tractorObject.transform.position);
		Console.WriteLine("Plants seeded: " + seeded + " of " + field.allPlants.Count + ", seed left in cargo: " + (seedLeft != null ? seedLeft.amount : 0));
		foreach (string error in Host.errors)
		{
			Console.WriteLine("Error: " + error);
		}

		return !tractor.isAIController && seeded > 0 && Host.errors.Count == 0 ? 0 : 1;
	}
}
