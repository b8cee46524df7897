/*
 * Tests the vehicle scripts inside a throwaway World: driving and hitching tools, tool actions and
 * effects, cargo and its displays, bale loading, saving and restoring a vehicle, AI field work,
 * building triggers, fuel dealing, checkbox readiness and animation paths. Each test builds its
 * scene with World helpers and calls Wake or WakeWithSlot. It then moves time with Host.Frame,
 * Host.Run or World.DriveTo before asserting. Cargo amounts count units, while capacities count
 * weighted space, so the wheat built with 2 as its second argument takes two capacity points per
 * unit, as the worked numbers below show. Most tests end by asserting that Host.errors is empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using Actions = FarmVehicleAction.FarmBuildingActions;

public class VehicleTests
{
	/// <summary>
	/// The player's tractor with a bale trailer: its loader box two units behind it, a three-point
	/// path whose last two points load, and the shown bales made from each kind's bale object.
	/// </summary>
	static CargoBaleShow BaleTrailer(World w, FarmProduct hay, FarmProduct straw)
	{
		w.Core();
		Plants plants = w.Plants(hay);
		plants.grassBaleObject = World.Prefab("HayBale");
		plants.grassBaleObject.AddComponent<Bale>().farmProduct = hay;
		plants.baleObject = World.Prefab("StrawBale");
		plants.baleObject.AddComponent<Bale>().farmProduct = straw;
		Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
		// The tool stands 3 units behind the tractor and the loader 2 behind the tool, which puts
		// the loader box at world z = -5, where LoadBales drops its first bale.
		FieldTool tool = w.Tool(World.VehicleData<FarmTool>("BaleLoader", 8, hay, straw), new Vector3(0, 0, -3));
		BaleLoader loader = w.Add<BaleLoader>("Loader", tool.transform, new Vector3(0, 0, -2));
		World.Box(loader.gameObject, new Vector3(2, 2, 2));
		loader.fieldTool = tool;
		loader.arm = w.Make("Arm", tool.transform).transform;
		// One AnimationPath serves as both loader.path and loader.mover.
		AnimationPath path = loader.path = loader.mover = w.Add<AnimationPath>("Path", tool.transform);
		// The three points sit at height 1 and step back one unit each, at local z -1, -2 and -3
		// under the path.
		path.points = Enumerable.Range(0, 3).Select(i => w.Add<AnimationPoint>("Point" + i, path.transform, new Vector3(0, 1, -1 - i))).ToArray();
		path.points[1].isLoadingPoint = path.points[2].isLoadingPoint = true;
		CargoBaleShow show = loader.baleShow = tool.gameObject.AddComponent<CargoBaleShow>();
		show.loader = loader;
		show.hayBale = hay;
		show.strawBale = straw;
		show.showElements = new[] { w.Make("Show0", tool.transform).transform, w.Make("Show1", tool.transform).transform };
		w.Wake();
		w.player.EnterVehicle(tractor);
		tractor.AttachTool(tool);
		return show;
	}

	[Fact]
	public void LoadBales()
	{
		using (World w = new World())
		{
			FarmProduct hay = World.Product("HayBale");
			CargoBaleShow show = BaleTrailer(w, hay, World.Product("StrawBale"));
			BaleLoader loader = show.loader;
			FieldTool tool = loader.fieldTool;
			AnimationPath path = loader.path;
			// Two hay bales: one at z = -5, inside the loader box, and one at z = 10, out of reach
			// until the test moves it into the loader.
			Bale[] bales = new[] { -5, 10 }.Select(z => {
				GameObject b = w.Make("Bale", null, new Vector3(0, 0, z));
				b.tag = "Bale";
				World.Box(b, Vector3.one, false);
				b.AddComponent<Rigidbody>();
				b.AddComponent<MeshRenderer>();
				Bale bale = b.AddComponent<Bale>();
				bale.farmProduct = hay;
				return bale;
			}).ToArray();

			// After 4 seconds the first bale has reached the last path point. The second bale,
			// moved into the loader, stops 2.5 seconds later at point 1, the other loading point.
			Host.Run(4);
			Assert.Equal(path.points[2].transform.position, bales[0].transform.position);
			bales[1].transform.position = loader.transform.position;
			Host.Run(2.5f);
			Assert.Equal(path.points[1].transform.position, bales[1].transform.position);
			// Bales on the path are not yet cargo. Only 3 seconds later does the tool hold 2 hay;
			// both world bales are then hidden, and each show element holds one shown bale.
			Assert.Null(tool.GetCargo(hay));
			Host.Run(3);
			Assert.Equal(2, tool.GetCargo(hay).amount);
			Assert.All(bales, b => Assert.False(b.GetComponent<Renderer>().enabled));
			Assert.All(show.showElements, e => Assert.Equal(1, e.childCount));
			Assert.Equal(2, loader.balesCargo.Count);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// Bales become cargo as the loader does it: shown first, then added.
	/// </summary>
	[Fact]
	public void CargoBaleShow_ShowsEachKindApart()
	{
		using (World w = new World())
		{
			FarmProduct hay = World.Product("HayBale"), straw = World.Product("StrawBale");
			CargoBaleShow show = BaleTrailer(w, hay, straw);
			FieldTool tool = show.loader.fieldTool;
			foreach (FarmProduct bale in new[] { hay, hay, straw, straw })
			{
				show.AddBale(bale);
				tool.AddCargo(bale, 1);
			}
			Host.Frame();
			// Four bales of two kinds give four shown children across the two elements.
			Assert.Equal(4, show.showElements.Sum(e => e.childCount));

			// Removing one straw drops the shown bales to 3 and leaves balesCargo as hay, hay,
			// straw in that order.
			tool.RemoveCargo(straw, 1);
			Host.Frame();
			Assert.Equal(3, show.showElements.Sum(e => e.childCount));
			Assert.Equal(new[] { hay, hay, straw }, show.loader.balesCargo.Select(l => l.bale.farmProduct));

			// Removing the last straw and both hay empties both the shown elements and balesCargo.
			tool.RemoveCargo(straw, 1);
			tool.RemoveCargo(hay, 2);
			Host.Frame();
			Assert.Equal(0, show.showElements.Sum(e => e.childCount));
			Assert.Empty(show.loader.balesCargo);

			// AddCargo alone, without AddBale, still shows bales. Three hay fill positions 0 and 1
			// of the first element and position 0 of the second, giving child counts 2 and 1.
			tool.AddCargo(hay, 3);
			Assert.Equal(new[] { 2, 1 }, show.showElements.Select(e => e.childCount));
			Assert.Equal(new[] { 0, 1, 0 }, show.loader.balesCargo.Select(l => l.currentPosition));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void DriveAndHitch()
	{
		using (World w = new World())
		{
			w.Core();
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			FieldTool plow = w.Tool(World.VehicleData<FarmTool>("Plow", 0), new Vector3(5, 0, 0));
			CarController car = tractor.GetComponent<CarController>();
			CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis("Vertical"));
			CrossPlatformInputManager.VirtualAxisReference("Vertical").Update(1f);
			w.Wake();
			// With the throttle held at 1 but nobody in the tractor, a second of simulation must
			// leave it at the origin.
			Host.Run(1);
			Assert.Equal(Vector3.zero, tractor.transform.position);

			w.player.EnterVehicle(tractor);
			// Once entered, the tractor passes z = 15 in 3 seconds at speed 10. The test expects
			// the plow to cut that to 7.5 when hitched and to 5 when active, with speed back at 10
			// once the plow is detached.
			Host.Run(3);
			Assert.True(tractor.transform.position.z > 15);
			Assert.Equal(10f, car.CurrentSpeed);
			tractor.AttachTool(plow);
			Host.Run(2);
			Assert.Equal(7.5f, car.CurrentSpeed);
			// Hitching must bring the plow's connection object to within 0.2 of the tractor's
			// static anchor.
			Assert.True(Vector3.Distance(plow.connectionObject.transform.position, tractor.vehicleConnection.staticAnchor.position) < 0.2f);
			plow.SendAction(Actions.ACTIVATE);
			Host.Run(2);
			Assert.Equal(5f, car.CurrentSpeed);
			tractor.DetachTool();
			Host.Run(2);
			Assert.Equal(10f, car.CurrentSpeed);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void ToolActions()
	{
		using (World w = new World())
		{
			w.Core();
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			FarmVehicle data = World.VehicleData<FarmTool>("Seeder", 0);
			// The seeder reuses the tractor's action list, so data.actions[0] is the action the
			// dust effect is tied to.
			data.actions = tractor.vehicleObject.actions;
			FieldTool seeder = w.Tool(data, new Vector3(0, 0, -3));
			tractor.GetComponent<VehicleConnection>().dynamicAnchor = w.Make("Dynamic", tractor.transform).transform;
			GameObject dust = w.Make("Dust", seeder.transform);
			dust.SetActive(false);
			seeder.effectsScript = seeder.gameObject.AddComponent<VehicleEffects>();
			seeder.effectsScript.actionEffects = new[] { new VehicleEffects.ActionEffect { action = data.actions[0], effects = new[] { dust } } };
			w.Wake();
			tractor.AttachTool(seeder);

			// The tractor passes ACTIVATE on to the hitched seeder, which turns on, shows dust and
			// drops to y = -0.25; DEACTIVATE reverses all three.
			tractor.SendAction(Actions.ACTIVATE);
			Host.Frame();
			Assert.True(seeder.isActive);
			Assert.True(dust.activeSelf);
			Assert.Equal(-0.25f, seeder.transform.position.y, 3);
			tractor.SendAction(Actions.DEACTIVATE);
			Host.Frame();
			Assert.False(seeder.isActive);
			Assert.False(dust.activeSelf);
			Assert.Equal(0f, seeder.transform.position.y, 3);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void CargoAndItsDisplay()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct wheat = World.Product("Wheat", 2, 10);
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			FieldTool trailer = w.Tool(World.VehicleData<FarmTool>("Trailer", 100, wheat), new Vector3(0, 0, -3));
			// Four heaps show the fill level; cargoElements is empty.
			GameObject[] heaps = Enumerable.Range(0, 4).Select(i => w.Make("Heap" + i, trailer.transform)).ToArray();
			CargoShow show = trailer.gameObject.AddComponent<CargoShow>();
			show.showElements = heaps;
			show.cargoElements = new CargoShow.CargoShowElement[0];
			InventoryInfo info = w.Add<InventoryInfo>("Inventory");
			info.openIcon = w.Make("Open", info.transform);
			info.closeIcon = w.Make("Close", info.transform);
			info.content = w.Make("List", info.transform);
			info.content.AddComponent<RectTransform>();
			InventoryItem item = World.Prefab("Item").AddComponent<InventoryItem>();
			item.icon = w.Add<Image>("Icon", item.transform);
			item.label = w.Add<Text>("Label", item.transform);
			info.inventoryItem = (RectTransform)item.transform;
			w.Wake();
			w.player.EnterVehicle(tractor);
			tractor.AttachTool(trailer);
			// The inventory panel is toggled open before any cargo arrives; after one frame it
			// lists a single row reading 15.
			info.Toggle();

			// 15 wheat at two points each uses 30 of the trailer's 100, with the tractor itself
			// holding 0. That leaves 70 free and reads 30%, which shows 2 of the 4 heaps.
			tractor.AddCargo(wheat, 15);
			Host.Frame();
			Assert.Equal(new[] { 30, 70, 100, 30 }, new[] { tractor.GetCapacity(), tractor.GetCurrentCapacity(), tractor.GetMaxCapacity(), tractor.GetCapacityPercent() });
			Assert.Equal(2, heaps.Count(h => h.activeSelf));
			Assert.Equal("15", info.content.GetComponentInChildren<Text>().text);
			Assert.Equal(1, info.content.transform.childCount);
			// RemoveAllCargo takes capacity points: 10 removes 5 units and leaves 10 units, or
			// 20%, which shows one heap.
			tractor.RemoveAllCargo(wheat, 10);
			Host.Frame();
			Assert.Equal(1, heaps.Count(h => h.activeSelf));

			// RemoveCargo counts units and is capped by what is held: asking for 15 with 10 left
			// empties the trailer, and the inventory list loses its row.
			tractor.RemoveCargo(wheat, 15);
			Host.Frame();
			Assert.Equal(new[] { 0, 100, 0 }, new[] { tractor.GetCapacity(), tractor.GetCurrentCapacity(), tractor.GetCapacityPercent() });
			Assert.Equal(0, heaps.Count(h => h.activeSelf));
			Assert.Equal(0, info.content.transform.childCount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void VehicleSaveAndRestore()
	{
		using (World w = new World())
		{
			FarmProduct corn = null;
			// scene builds the same tractor before and after Restart and reassigns corn, so the
			// restored cargo is checked against the product of the rebuilt scene.
			System.Func<Vehicle> scene = () => {
				w.Core();
				corn = World.Product("Corn");
				return w.Tractor(World.VehicleData<FarmCar>("Tractor", 100, corn), Vector3.zero);
			};
			Vehicle tractor = scene();
			GameSlots.GameSlot slot = w.WakeWithSlot();
			tractor.transform.position = new Vector3(3, 0, 7);
			tractor.transform.rotation = Quaternion.Euler(0, 90, 0);
			tractor.currentFuel = 42;
			tractor.AddCargo(corn, 30);
			// Position, rotation, fuel 42 and 30 corn are saved under the slot's number.
			VehiclesManager.GetInstance().Save(slot.slotNumber);

			w.Restart();
			tractor = scene();
			w.Wake();
			// Setting the first slot loads the saved state into the new tractor. Setting it a
			// second time must still leave capacity at 30, so the saved corn is not added twice.
			w.game.SetSlot(w.game.gameSlots.GetSlots()[0]);
			Assert.Equal(new Vector3(3, 0, 7), tractor.transform.position);
			Assert.Equal(90f, tractor.transform.eulerAngles.y, 3);
			Assert.Equal(42, tractor.currentFuel);
			Assert.Equal(30, tractor.GetCargo(corn).amount);
			w.game.SetSlot(w.game.gameSlots.GetSlots()[0]);
			Assert.Equal(30, tractor.GetCapacity());
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void AIDriving()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct corn = World.Product("Corn");
			FarmProduct seed = World.Product<FarmProduct>("CornSeed", 1, 4, p => p.production = 12);
			w.Plants(corn, corn, corn, corn);
			// The 36 field points form a 6 by 6 grid, 4 apart from -10 to 10 on x and z; point 7,
			// for example, has i % 6 = 1 and i / 6 = 1, so it lands at (-6, 0, -6).
			Field field = w.Field(1, Enumerable.Range(0, 36).Select(i => new Vector3(-10 + i % 6 * 4, 0, -10 + i / 6 * 4)).ToArray());
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), new Vector3(12, 0, -20));
			FieldTool seeder = w.Tool(World.VehicleData<FarmTool>("Seeder", 200, seed), new Vector3(12, 0, -23));
			// The seeder starts with 100 seed. The end checks 100 - seeded, so every corn plant
			// must have used exactly one seed.
			seeder.cargo.Add(new CargoProduct { farmProdut = seed, amount = 100 });
			w.Working<ToolSeeder>(seeder, new Vector3(4, 1, 1));
			w.WakeWithSlot();
			w.player.EnterVehicle(tractor);
			tractor.AttachTool(seeder);

			tractor.StartAI();
			WaypointProgressTracker tracker = tractor.GetComponent<WaypointProgressTracker>();
			// StartAI picks Waypoint3 as its start and lays out 12 route points. The loop then
			// runs frames until the AI gives up control, bounded at 20000 frames.
			Assert.Equal("Waypoint3", tracker.startPoint.name);
			Assert.Equal(12, tracker.points2.Count);
			for (int i = 0; i < 20000 && tractor.isAIController; i++)
			{
				Host.Frame();
			}
			Assert.False(tractor.isAIController);
			// The tractor must stop within 5 of the last route point, having seeded more than half
			// the field.
			Assert.True(Vector3.Distance(tractor.transform.position, tracker.points2[11]) < 5);
			int seeded = field.allPlants.Count(p => p.plantType == Plant.PlantTypes.CORN);
			Assert.True(seeded > field.allPlants.Count / 2, "seeded " + seeded);
			Assert.Equal(100 - seeded, seeder.GetCargo(seed).amount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void BuildingTriggers()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct corn = World.Product("Corn"), wheat = World.Product("Wheat"), fuel = World.Product("Fuel"), milk = World.Product("Milk");
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			FieldTool trailer = w.Tool(World.VehicleData<FarmTool>("Trailer", 100, wheat, milk), new Vector3(0, 0, -3));
			tractor.checkboxes = w.Checks(tractor.transform);
			// The barn offers corn and wheat, while the trailer is built with wheat and milk.
			BarnTrigger barn = w.BuildingZone<BarnTrigger>(World.Building("Depot", 100), new Vector3(20, 0, 0));
			barn.products = new[] { corn, wheat };
			FarmBuilding depot = World.Building("Depot", 100, fuel, milk);
			FuelTrigger pump = w.BuildingZone<FuelTrigger>(depot, new Vector3(-20, 0, 0));
			pump.fuel = fuel;
			pump.productsPut.Add(milk);
			pump.productsGet.AddRange(new[] { fuel, milk });
			SelectGenericPopup select = w.Popups(fuel).selectPopup;
			w.WakeWithSlot();
			w.player.EnterVehicle(tractor);
			tractor.AttachTool(trailer);
			corn.amount = wheat.amount = 30;
			depot.GetProduct(fuel).amount = 50;
			tractor.currentFuel = 80;

			// At the barn the trailer takes all 30 wheat and no corn. At the pump the tractor
			// fills from 80 to 100, taking 20 of the depot's 50 fuel, and no selection popup
			// opens.
			World.DriveTo(tractor, barn.transform.position);
			Assert.Equal(30, trailer.GetCargo(wheat).amount);
			Assert.Equal(new[] { 30, 0 }, new[] { corn.amount, wheat.amount });
			World.DriveTo(tractor, pump.transform.position);
			Assert.Equal(100, tractor.currentFuel);
			Assert.Equal(30, depot.GetProduct(fuel).amount);
			Assert.False(select.gameObject.activeSelf);

			World.DriveTo(tractor, Vector3.zero);
			// With 5 milk aboard, the second pump visit leaves fuel at 50 and opens the selection
			// popup instead, listing fuel then milk.
			trailer.AddCargo(milk, 5);
			tractor.currentFuel = 50;
			World.DriveTo(tractor, pump.transform.position);
			Assert.Equal(50, tractor.currentFuel);
			Assert.True(select.gameObject.activeSelf);
			Assert.Equal(new[] { fuel, milk }, Enumerable.Range(0, 2).Select(i => select.content.transform.GetChild(i).GetComponent<ProductDealerBox>().product));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void FuelDealer()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct fuel = World.Product("Fuel", 1, 3);
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			FieldTool tank = w.Tool(World.VehicleData<FarmTool>("FuelTank", 100, fuel), new Vector3(0, 0, -3));
			tractor.checkboxes = w.Checks(tractor.transform);
			FuelBuildingActivator dealer = w.BuildingZone<FuelBuildingActivator>(World.Building("Depot", 0), new Vector3(20, 0, 0));
			dealer.fuel = fuel;
			UIControl hud = w.HUD();
			GameSlots.GameSlot slot = w.WakeWithSlot();
			w.player.EnterVehicle(tractor);
			fuel.amount = 500;
			tractor.currentFuel = 90;
			int coins = slot.coins;

			// Filling from 90 to 100 takes 10 units from the 500 in stock and 30 coins from the
			// slot.
			World.DriveTo(tractor, dealer.transform.position);
			Assert.Equal(100, tractor.currentFuel);
			Assert.Equal(490, fuel.amount);
			Assert.Equal(coins - 30, w.game.gameSlots.GetSlots()[0].coins);
			Assert.False(hud.buildingButton.gameObject.activeSelf);

			World.DriveTo(tractor, Vector3.zero);
			// With the fuel tank hitched, the dealer leaves fuel at 50 and shows the building
			// button instead.
			tractor.AttachTool(tank);
			tractor.currentFuel = 50;
			World.DriveTo(tractor, dealer.transform.position);
			Assert.True(hud.buildingButton.gameObject.activeSelf);
			Assert.Equal(50, tractor.currentFuel);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Cargo_VehicleAndHitchedTrailer()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct wheat = World.Product("Wheat", 2, 10), corn = World.Product("Corn"), seed = World.Product("Seed");
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 20, seed), Vector3.zero);
			FieldTool trailer = w.Tool(World.VehicleData<FarmTool>("Trailer", 100, wheat), new Vector3(0, 0, -3));
			w.Wake();
			tractor.AttachTool(trailer);

			// 5 seed in the tractor plus 30 wheat at two points each make 65 used of 20 + 100 =
			// 120. That leaves 55 free, and 65 * 100 / 120 = 54.17 reads 54.
			tractor.AddCargo(seed, 5);
			trailer.AddCargo(wheat, 30);
			Assert.Equal(new[] { 65, 120, 55, 54 }, new[] { tractor.GetCapacity(), tractor.GetMaxCapacity(), tractor.GetCurrentCapacity(), tractor.GetCapacityPercent() });
			// HasCargo and CanPickup look into the hitched trailer unless false is passed. The
			// trailer itself cannot take the tractor's seed, and neither vehicle takes corn.
			Assert.Equal(new[] { true, false, true, false, false }, new[] { tractor.HasCargo(wheat), tractor.HasCargo(wheat, false), tractor.CanPickup(wheat), tractor.CanPickup(corn), trailer.CanPickup(seed) });
			// RemoveCargo returns the units it removed: 10, then only the 20 left when 50 are
			// asked.
			Assert.Equal(10, tractor.RemoveCargo(wheat, 10));
			Assert.Equal(20, tractor.RemoveCargo(wheat, 50));
			Assert.False(tractor.HasCargo(wheat));
			trailer.AddCargo(wheat, 30);
			// RemoveAllCargo takes capacity points: 25 removes 12 whole units, or 24 points, and
			// 100 removes the remaining 18.
			Assert.Equal(12, tractor.RemoveAllCargo(wheat, 25));
			Assert.Equal(18, tractor.RemoveAllCargo(wheat, 100));
			Assert.False(tractor.HasCargo(wheat));
			// After 200 corn is added to the trailer, free capacity reads 0.
			trailer.AddCargo(corn, 200);
			Assert.Equal(0, tractor.GetCurrentCapacity());
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void OnlyTheFirstChildWithCapacityTakesTheLoad()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct wheat = World.Product("Wheat");
			Vehicle tractor = w.Tractor(World.VehicleData<FarmCar>("Tractor", 0), Vector3.zero);
			// Three wheat tools with capacities 0, 100 and 100 stand behind the tractor, 3 apart
			// from z = -3.
			FieldTool[] tools = new[] { 0, 100, 100 }.Select((c, i) => w.Tool(World.VehicleData<FarmTool>("Tool" + i, c, wheat), new Vector3(0, 0, -3 - 3 * i))).ToArray();
			tractor.connectedChildren.AddRange(tools);
			w.Wake();

			// All 30 wheat go to the second tool, the first one with room; the third tool gets
			// none.
			tractor.AddCargo(wheat, 30);
			Assert.Equal(new[] { 0, 30, 0 }, tools.Select(t => t.cargo.Sum(c => c.amount)));
			Assert.Equal(30, tractor.GetCapacity());
		}
	}

	/// <summary>
	/// The truck takes wheat of weight 2 while a whole unit fits: 12 into 25.
	/// </summary>
	[Fact]
	public void BarnGivesNothingToAVehicleThatTakesNone()
	{
		using (World w = new World())
		{
			w.Core();
			FarmProduct wheat = World.Product("Wheat", 2);
			Vehicle truck = w.Tractor(World.VehicleData<FarmCar>("Truck", 25, wheat), Vector3.zero);
			Vehicle van = w.Tractor(World.VehicleData<FarmCar>("Van", 10), new Vector3(10, 0, 0));
			truck.checkboxes = w.Checks(truck.transform);
			van.checkboxes = w.Checks(van.transform);
			BarnTrigger barn = w.BuildingZone<BarnTrigger>(World.Building("Depot", 100), new Vector3(30, 0, 0));
			barn.products = new[] { wheat };
			w.WakeWithSlot();
			wheat.amount = 50;

			World.DriveTo(truck, barn.transform.position);
			World.DriveTo(truck, Vector3.zero);
			Assert.Equal(12, truck.GetCargo(wheat).amount);
			// The van, built with no products, leaves the barn empty, so the store ends at 50 - 12
			// = 38.
			World.DriveTo(van, barn.transform.position);
			Assert.Empty(van.cargo);
			Assert.Equal(38, wheat.amount);
		}
	}

	[Theory]
	[InlineData(2, BuildingTrigger.TriggerTypes.DEFAULT, true)]
	[InlineData(1, BuildingTrigger.TriggerTypes.DEFAULT, false)]
	[InlineData(2, BuildingTrigger.TriggerTypes.SILOS, false)]
	public void Checkboxes_IsReady(int inside, BuildingTrigger.TriggerTypes type, bool ready)
	{
		using (World w = new World())
		{
			Checkboxes set = w.Checks(w.root.transform, 2);
			// The 2.6-wide zone is centred at x = inside - 1, so the data rows move it between x =
			// 1 and x = 0 and change how much of the checkbox set lies inside it.
			World.Box(w.Make("Zone", null, new Vector3(inside - 1, 0, 0)), new Vector3(2.6f, 1, 1));
			w.Wake();
			Host.Frame();
			// A DEFAULT trigger is ready only with the zone at x = 1; a SILOS trigger is expected
			// not to be ready at that same position.
			Assert.Equal(ready, set.isReady(type));
		}
	}

	[Theory]
	[InlineData(0, 1, true)]
	[InlineData(1, 1, true)]
	[InlineData(2, 0, true)]
	[InlineData(2, 1, false)]
	[InlineData(5, 0, false)]
	public void AnimationPath_PointsAndNext(int point, int bales, bool next)
	{
		using (World w = new World())
		{
			AnimationPath path = w.Add<AnimationPath>("Path");
			path.points = Enumerable.Range(0, 3).Select(i => w.Add<AnimationPoint>("Point" + i, path.transform)).ToArray();
			// GetPoint clamps its index to the last of the three points, so index 5 returns point
			// 2.
			Assert.Same(path.points[Mathf.Min(point, 2)], path.GetPoint(point));
			// The rows expect a next point from points 0 and 1 with one bale, and from point 2
			// only with no bales; index 5 never has one.
			Assert.Equal(next, path.HasNextPoint(point, bales));
		}
	}
}
