/*
 * xUnit tests that build a farm through the World helper and check how field tiles, tools, cargo,
 * save files and bales behave as the Host advances time and frames. The tool tests share one
 * order: place the field and rig, set up the rig or products, call OpenFarm, set tile states with
 * Tile, switch the rig on with RigOn, then call DriveTo and assert on each tile's currentData and
 * on cargo. The save tests first write through the running game. They then call Restart, rebuild
 * the same scene, Wake, SetSlot to the saved slot and let one Host.Frame load it. Every World
 * lives in a using block, and Host.errors collects error messages, which most tests expect to be
 * empty at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;
using T = Plant.PlantTypes;

public class FieldToolTests
{
	/// <summary>
	/// Joins the types of the notifications after the first count entries, so a test records the
	/// count before acting and compares only what was raised since; with no new notification the
	/// result is empty, as the no-note cases expect.
	/// </summary>
	static string NotesSince(int count)
	{
		return string.Join(",", MGNotifications.GetInstance().notifications.Skip(count).Select(n => n.type));
	}

	/// <summary>
	/// Checks plant type, growth stage and quantity of the tile's current data, in that argument
	/// order.
	/// </summary>
	static void AssertTile(Plant tile, T type, int stage, int quantity)
	{
		Assert.Equal(type, tile.currentData.plantType);
		Assert.Equal(stage, tile.currentData.plantStage);
		Assert.Equal(quantity, tile.currentData.quantity);
	}

	[Fact]
	public void FieldLoadAndSave()
	{
		using (World w = new World())
		{
			// The field defaults are set before OpenFarm, and the asserts below expect every tile
			// to start with them: wheat, stage 2, quantity 11.
			w.Farm(0, 2, 4);
			w.farm.defaultType = T.WHEAT;
			w.farm.defaultStage = 2;
			w.farm.defaultQuantity = 11;
			GameSlots.GameSlot slot = w.OpenFarm();

			Assert.Equal(new[] { 0, 1, 2 }, w.farm.allPlants.Select(p => p.index));
			Assert.All(w.tiles, t => AssertTile(t, T.WHEAT, 2, 11));
			// The tile holds the very object listed in allPlants, so edits made through tiles
			// reach the list that is saved.
			Assert.Same(w.farm.allPlants[2], w.tiles[2].currentData);

			w.tiles[0].FertilizePlant();
			w.tiles[1].PlowPlant();
			w.tiles[1].SetPlant(T.CORN);
			w.tiles[1].SeedPlant();
			// Three bytes are blitted into the field texture. LoadImage keeps them as content
			// without resizing because they carry no PNG header, and the reload check reads the
			// same three back.
			Texture2D painted = new Texture2D(8, 8);
			painted.LoadImage(new byte[] { 9, 8, 7 });
			Graphics.Blit(painted, w.farm.texture);
			// No plants file exists after Host.Run(29), yet two more units later the bales file is
			// written and both update flags are cleared, so a save happens between those two
			// points.
			string plantsFile = Application.persistentDataPath + "/field_ 1_" + slot.slotNumber + ".mg";
			Host.Run(29);
			Assert.False(File.Exists(plantsFile));
			Host.Run(2);
			Assert.True(File.Exists(Application.persistentDataPath + "/field_bales" + slot.slotNumber + ".mg"));
			Assert.False(w.farm.needUpdate || w.farm.needTextureUpdate);
			Assert.Empty(Host.errors);

			// Restart and the same Farm call rebuild the scene; SetSlot with the saved slot and
			// one Host.Frame load the files back.
			w.Restart();
			w.Farm(0, 2, 4);
			w.Wake();
			w.game.SetSlot(slot);
			Host.Frame();

			List<Field.PlantData> plants = w.farm.allPlants;
			// The wheat tiles saved at stage 2 come back at stage 4, the replanted corn tile comes
			// back at stage 0 with a plantTime, and seededPlants matches the whole list element by
			// element.
			Assert.True(plants[0].isFertilized);
			Assert.Equal(new[] { T.WHEAT, T.CORN, T.WHEAT }, plants.Select(p => p.plantType));
			Assert.Equal(new[] { 4, 0, 4 }, plants.Select(p => p.plantStage));
			Assert.True(plants[1].plantTime > 0);
			Assert.Equal(plants, w.farm.seededPlants);
			// After loading, the tile again shares its data object with the field's list.
			Assert.Same(plants[1], w.farm.plants.plants[1].currentData);
			// Reading the active field texture back gives the three blitted bytes, so texture
			// content survives the save and reload.
			RenderTexture.active = w.farm.texture;
			painted.ReadPixels(new Rect(0, 0, 8, 8), 0, 0);
			Assert.Equal(new byte[] { 9, 8, 7 }, painted.EncodeToPNG());
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// Runs once per save file name; each file is filled with a serialized list of a different save
	/// type.
	/// </summary>
	[Theory]
	[InlineData("field_ 1_")]
	[InlineData("field_bales")]
	public void Fields_LoadRefusesForeignType(string file)
	{
		using (World w = new World())
		{
			w.Farm(0);
			GameSlots.GameSlot slot = w.WakeWithSlot();
			using (FileStream fs = File.Create(Application.persistentDataPath + "/" + file + slot.slotNumber + ".mg"))
			{
				new BinaryFormatter().Serialize(fs, new List<CargoProductSave> { new CargoProductSave { amount = 5, path = "Products/Corn" } });
			}
			// One frame triggers the slot load, which is expected to log exactly one error with
			// this text instead of accepting the data.
			Host.Frame();

			Assert.Contains("Unexpected type in save data", Assert.Single(Host.errors));
		}
	}

	[Fact]
	public void PlantsGrow()
	{
		using (World w = new World())
		{
			w.Farm(0);
			// With a tiny stageChangeTime, the run of 2.5 still leaves stage 0. Each run of 5 then
			// moves one stage up to 4, and the repeated 4 shows that growth stops there.
			w.farm.stageChangeTime = 0.000001;
			w.OpenFarm();
			w.tiles[0].SetPlant(T.CORN);

			Host.Run(2.5f);
			Assert.Equal(0, w.tiles[0].currentData.plantStage);
			foreach (int stage in new[] { 1, 2, 3, 4, 4 })
			{
				Host.Run(5);
				Assert.Equal(stage, w.tiles[0].currentData.plantStage);
			}
			Assert.True(w.farm.needUpdate);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Plants_HideDeactivatesFieldLeavingView()
	{
		using (World w = new World())
		{
			w.Farm(0);
			// A second field is placed 40 units along x from the first. The camera tagged
			// MainCamera sits above the origin, where Camera.main finds it by that tag.
			Field other = w.Field(2, new[] { Vector3.zero });
			other.transform.position = new Vector3(40, 0, 0);
			w.Make("Camera", null, new Vector3(0, 10, 0)).AddComponent<Camera>().gameObject.tag = "MainCamera";
			w.OpenFarm();

			// Both fields report visible, but only the farm becomes active; once it reports
			// invisible, the other field becomes active and becomes Plants' currentField.
			w.farm.gameObject.SendMessage("OnBecameVisible");
			other.gameObject.SendMessage("OnBecameVisible");
			Assert.True(w.farm.isActive);
			Assert.False(other.isActive);

			w.farm.gameObject.SendMessage("OnBecameInvisible");
			Assert.False(w.farm.isActive);
			Assert.True(other.isActive);
			Assert.Same(other, Plants.GetInstance().currentField);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Plow()
	{
		using (World w = new World())
		{
			w.Farm(0, 2, 4);
			w.Rig<PlowTool>(new Vector3(3, 2, 1));
			w.OpenFarm();
			// Tile 0 is corn at stage 4 given the extra true argument, tile 1 is wheat at stage 0,
			// and tile 2 is rape at stage 3.
			w.Tile(0, T.CORN, 4, 12, true);
			w.Tile(1, T.WHEAT, 0, 11);
			w.Tile(2, T.RAPE, 3, 6);

			// Driving with the rig still off leaves tile 0 unchanged. After DriveTo(10) and RigOn,
			// driving back to 1 plows tiles 0 and 1 to empty, stage 0, quantity 1, and clears
			// fertilization, while tile 2 keeps its rape.
			w.DriveTo(1);
			AssertTile(w.tiles[0], T.CORN, 4, 12);
			w.DriveTo(10);
			w.RigOn();
			w.DriveTo(1);

			AssertTile(w.tiles[0], T.NOTHING, 0, 1);
			Assert.False(w.tiles[0].currentData.isFertilized);
			AssertTile(w.tiles[1], T.NOTHING, 0, 1);
			AssertTile(w.tiles[2], T.RAPE, 3, 6);
			Assert.True(w.farm.needUpdate);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Plow_RestrictLeavesEmptyAndFreshTiles()
	{
		using (World w = new World())
		{
			w.Farm(0, 2, 4);
			// With restrict set, the empty stage-6 tile and the stage-0 corn are left alone, and
			// only the stage-5 wheat is plowed.
			w.Rig<PlowTool>(new Vector3(5, 2, 1)).restrict = true;
			w.OpenFarm();
			w.Tile(0, T.NOTHING, 6);
			w.Tile(1, T.CORN, 0, 12);
			w.Tile(2, T.WHEAT, 5, 11);
			w.RigOn();
			w.DriveTo(2);

			AssertTile(w.tiles[0], T.NOTHING, 6, 1);
			AssertTile(w.tiles[1], T.CORN, 0, 12);
			AssertTile(w.tiles[2], T.NOTHING, 0, 1);
		}
	}

	static FarmProduct CornSeed()
	{
		// A seed product whose production of 12 is the quantity a seeded tile gets, as the Seed
		// test expects.
		return World.Product<FarmProduct>("CornSeed", 1, 4, p => p.production = 12);
	}

	[Fact]
	public void Seed()
	{
		using (World w = new World())
		{
			w.Farm(0, 2);
			w.Rig<ToolSeeder>(new Vector3(1, 2, 1), 200);
			FarmProduct seed = CornSeed();
			w.OpenFarm();
			// Five seeds go into cargo. After the pass, tile 0 holds corn at stage 0 with quantity
			// 12 and is listed as seeded, wheat tile 1 is untouched, and one seed is used.
			w.rig.AddCargo(seed, 5);
			w.Tile(1, T.WHEAT, 2, 11);
			w.RigOn();

			w.DriveTo(0);
			w.DriveTo(2);

			AssertTile(w.tiles[0], T.CORN, 0, 12);
			Assert.Contains(w.tiles[0].currentData, w.farm.seededPlants);
			AssertTile(w.tiles[1], T.WHEAT, 2, 11);
			Assert.Equal(4, w.rig.GetCargo(seed).amount);
			Assert.Empty(Host.errors);
		}
	}

	[Theory]
	[InlineData(false, false, "NO_SEEDS")]
	[InlineData(true, false, "AI_NOSEED")]
	[InlineData(true, true, "")]
	public void Seeder_RunsOut(bool ai, bool autoSeeds, string notes)
	{
		using (World w = new World())
		{
			w.Farm(0, 2);
			// The seeder starts with one seed and a silo as its refill source, stocked with 150
			// below; the upgrade is bought only in the autoSeeds case.
			ToolSeeder seeder = w.Rig<ToolSeeder>(new Vector3(3, 2, 1), 200, 0);
			FarmProduct seed = CornSeed();
			seeder.aiTakeBuilding = World.Store("Silo", seed);
			FarmBuildingUpgrade upgrade = World.AIUpgrade("AIAutoSeeds");
			w.OpenFarm();
			if (autoSeeds) upgrade.Buy(1, upgrade.coinPrice);
			BuildingProduct stock = seeder.aiTakeBuilding.GetProduct(seed);
			stock.amount = 150;
			w.rig.AddCargo(seed, 1);
			if (ai) w.rigTractor.StartAI();
			int count = MGNotifications.GetInstance().notifications.Count;
			w.RigOn();

			w.DriveTo(1);

			// Only an AI run with the upgrade refills: the silo drops from 150 to 50 and
			// GetCapacity reports 99 once tile 1 is seeded. Otherwise tile 1 stays empty and the
			// rig switches off, with NO_SEEDS raised for a player and AI_NOSEED for the AI.
			bool refilled = ai && autoSeeds;
			Assert.Equal(T.CORN, w.tiles[0].currentData.plantType);
			Assert.Equal(refilled ? T.CORN : T.NOTHING, w.tiles[1].currentData.plantType);
			Assert.Equal(notes, NotesSince(count));
			Assert.Equal(refilled, w.rig.isActive);
			Assert.Equal(refilled, w.rigTractor.isAIController);
			Assert.Equal(refilled ? 99 : 0, w.rig.GetCapacity());
			Assert.Equal(refilled ? 50 : 150, stock.amount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Fertilize()
	{
		using (World w = new World())
		{
			w.Farm(0, 2, 4);
			w.Rig<ToolSprayer>(new Vector3(5, 2, 1), 100);
			// Tile 0 is corn at stage 0 and tile 2 is wheat at stage 4; after the pass only tile 0
			// is fertilized, and one unit of pesticide is spent.
			FarmProduct pesticide = World.Product("Pesticide");
			w.OpenFarm();
			w.rig.AddCargo(pesticide, 5);
			w.Tile(0, T.CORN, 0, 12);
			w.Tile(2, T.WHEAT, 4, 11);
			w.RigOn();

			w.DriveTo(2);

			Assert.Equal(new[] { true, false, false }, w.tiles.Select(t => t.currentData.isFertilized));
			Assert.Equal(4, w.rig.GetCargo(pesticide).amount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Sprayer_FertilizesOnce()
	{
		using (World w = new World())
		{
			w.Farm(0);
			w.Rig<ToolSprayer>(new Vector3(1, 2, 1), 100);
			FarmProduct manure = World.Product("Manure");
			w.OpenFarm();
			w.rig.AddCargo(manure, 5);
			w.Tile(0, T.RAPE, 3, 6);
			// needUpdate is cleared first so the later assert shows that spraying set it; two
			// passes over the same rape tile spend only one unit of manure.
			w.farm.needUpdate = false;
			w.RigOn();

			w.DriveTo(0);
			w.DriveTo(10);
			w.DriveTo(0);

			Assert.True(w.tiles[0].currentData.isFertilized);
			Assert.True(w.farm.needUpdate);
			Assert.Equal(4, w.rig.GetCargo(manure).amount);
		}
	}

	/// <summary>
	/// The AI sprayer refills on the tile where its last product runs out, so the next tile is sprayed too.
	/// </summary>
	[Fact]
	public void Sprayer_RefillsWhereItRunsOut()
	{
		using (World w = new World())
		{
			w.Farm(0, 2);
			ToolSprayer sprayer = w.Rig<ToolSprayer>(new Vector3(1, 2, 1), 100, 0);
			// The same product is both what the sprayer uses and what the silo stocks; the silo
			// falls from 5 to 3 while both tiles end fertilized.
			FarmProduct pesticide = sprayer.productToUse = World.Product("Pesticide");
			sprayer.aiTakeBuilding = World.Store("Silo", pesticide);
			FarmBuildingUpgrade upgrade = World.AIUpgrade("AIAutoSeeds");
			w.OpenFarm();
			upgrade.Buy(1, upgrade.coinPrice);
			sprayer.aiTakeBuilding.GetProduct(pesticide).amount = 5;
			w.rig.AddCargo(pesticide, 1);
			w.Tile(0, T.CORN, 0, 12);
			w.Tile(1, T.WHEAT, 1, 11);
			w.rigTractor.StartAI();
			w.RigOn();

			w.DriveTo(0);
			w.DriveTo(2);

			Assert.Equal(new[] { true, true }, w.tiles.Select(t => t.currentData.isFertilized));
			Assert.Equal(3, sprayer.aiTakeBuilding.GetProduct(pesticide).amount);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// Sets up the farm and a harvester rig whose tractor holds tractorCapacity and whose only
	/// harvested type is corn; callers still call OpenFarm themselves.
	/// </summary>
	static ToolHarvester Harvester(World w, int tractorCapacity)
	{
		w.Farm(0, 2);
		ToolHarvester harvester = w.Rig<ToolHarvester>(new Vector3(3, 2, 1), 0, tractorCapacity);
		harvester.currentPlantTypes = new[] { T.CORN };
		return harvester;
	}

	[Fact]
	public void Harvest()
	{
		using (World w = new World())
		{
			Harvester(w, 100);
			w.OpenFarm();
			// Tile 0 first gets SetPlant, then Tile sets it to stage 4. After the pass,
			// seededPlants is empty, tile 0 is at stage 5 and the tractor carries its 12 corn,
			// while wheat, not among the harvester's types, stays.
			w.tiles[0].SetPlant(T.CORN);
			w.Tile(0, T.CORN, 4, 12);
			w.Tile(1, T.WHEAT, 4, 11);
			w.RigOn();

			w.DriveTo(1);

			Assert.Equal(12, w.rigTractor.GetCargo(w.corn).amount);
			Assert.Null(w.rigTractor.GetCargo(w.wheat));
			AssertTile(w.tiles[0], T.CORN, 5, 12);
			Assert.Empty(w.farm.seededPlants);
			AssertTile(w.tiles[1], T.WHEAT, 4, 11);
			Assert.Empty(Host.errors);
		}
	}

	[Theory]
	[InlineData(12, 18)]
	[InlineData(11, 17)]
	[InlineData(1, 2)]
	public void Harvester_FertilizedYieldsHalfMoreRoundedUp(int quantity, int expected)
	{
		using (World w = new World())
		{
			Harvester(w, 100);
			w.OpenFarm();
			w.Tile(0, T.CORN, 4, quantity, true);
			w.RigOn();

			w.DriveTo(0);

			// The fertilized yield is the quantity plus half of it rounded up: 12 gives 12 + 6 =
			// 18, 11 gives 11 + 6 = 17, and 1 gives 1 + 1 = 2.
			Assert.Equal(expected, w.rigTractor.GetCargo(w.corn).amount);
		}
	}

	[Theory]
	[InlineData(false, false, "")]
	[InlineData(true, false, "AI_CROPFULL")]
	[InlineData(true, true, "")]
	public void Harvester_FullVehicle(bool ai, bool autoCrop, string notes)
	{
		using (World w = new World())
		{
			// The tractor holds 10, less than the 12 corn on tile 0, so the crop cannot fit in it.
			ToolHarvester harvester = Harvester(w, 10);
			harvester.cropContainer = World.Store("Silo", w.corn);
			FarmBuildingUpgrade upgrade = World.AIUpgrade("AIAutoCrop");
			w.OpenFarm();
			GameObject step8 = w.Make("Step8");
			step8.SetActive(false);
			// Only slot 8 of the tutorial steps is filled, and the asserts expect that step to be
			// shown only when no AI drives.
			TutorialManager.GetInstance().steps = new GameObject[9];
			TutorialManager.GetInstance().steps[8] = step8;
			if (autoCrop) upgrade.Buy(1, upgrade.coinPrice);
			w.Tile(0, T.CORN, 4, 12);
			if (ai) w.rigTractor.StartAI();
			int count = MGNotifications.GetInstance().notifications.Count;
			w.RigOn();

			w.DriveTo(0);

			// With AI and the AIAutoCrop upgrade, the 12 corn go straight into the silo and the
			// tile moves to stage 5 while the rig and AI keep running. Otherwise nothing is
			// harvested and the rig switches off, and only the AI without the upgrade raises
			// AI_CROPFULL.
			bool stored = ai && autoCrop;
			Assert.Equal(stored ? 5 : 4, w.tiles[0].currentData.plantStage);
			Assert.Equal(stored ? 12 : 0, harvester.cropContainer.GetProduct(w.corn).amount);
			Assert.Null(w.rigTractor.GetCargo(w.corn));
			Assert.Equal(stored, w.rig.isActive);
			Assert.Equal(stored, w.rigTractor.isAIController);
			Assert.Equal(!ai, step8.activeSelf);
			Assert.Equal(notes, NotesSince(count));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Windrow()
	{
		using (World w = new World())
		{
			w.Farm(0, 2);
			w.Rig<ToolWindrower>(new Vector3(3, 2, 1));
			w.OpenFarm();
			// Grass at stage 5 becomes stage 7 with its quantity kept, while wheat at the same
			// stage is left alone.
			w.Tile(0, T.GRASS, 5, 18);
			w.Tile(1, T.WHEAT, 5, 11);
			w.RigOn();

			w.DriveTo(1);

			AssertTile(w.tiles[0], T.GRASS, 7, 18);
			AssertTile(w.tiles[1], T.WHEAT, 5, 11);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// Two rows of the type under the tedder, tile 0 under its spreading collider.
	/// </summary>
	static World Ted(T type, int stage, int quantity)
	{
		// Returns the World undisposed after DriveTo(1); the caller's using block disposes it.
		World w = new World();
		w.Farm(-4, 0, 2);
		ToolTedder tedder = w.Rig<ToolTedder>(new Vector3(3, 2, 1));
		tedder.quantity = 2;
		GameObject spread = w.Make("Spread", w.rig.transform, new Vector3(-5, 0, 0));
		World.Box(spread, Vector3.one);
		spread.AddComponent<ToolTedderCollider>().parent = tedder;
		w.OpenFarm();
		w.Tile(0, T.NOTHING, 6);
		w.Tile(1, type, stage, quantity);
		w.Tile(2, type, stage, quantity);
		w.RigOn();
		w.DriveTo(1);
		return w;
	}

	[Fact]
	public void Tedder_SpreadsGrass()
	{
		using (World w = Ted(T.GRASS, 7, 18))
		{
			// Tile 0 ends with three times one source tile's quantity (18 × 3 = 54) at stage 7,
			// and both source tiles are emptied to stage 6.
			AssertTile(w.tiles[0], T.GRASS, 7, 54);
			AssertTile(w.tiles[1], T.NOTHING, 6, 1);
			AssertTile(w.tiles[2], T.NOTHING, 6, 1);
			Assert.Empty(Host.errors);
		}
	}

	[Theory]
	[InlineData(T.WHEAT, 11, 33)]
	[InlineData(T.CORN, 12, 36)]
	[InlineData(T.RAPE, 6, 18)]
	public void Tedder_SpreadsCerealWithItsType(T type, int quantity, int spread)
	{
		using (World w = Ted(type, 5, quantity))
		{
			// The spread tile keeps the source type at stage 7 with triple quantity: 11 becomes
			// 33, 12 becomes 36 and 6 becomes 18.
			AssertTile(w.tiles[0], type, 7, spread);
		}
	}

	/// <summary>
	/// Adds both bale prefabs with kinematic bodies, the grass one typed as grass; tests call it
	/// again after Restart so the rebuilt farm has them.
	/// </summary>
	static void BaleFarm(World w)
	{
		Plants plants = w.Farm(0, 2);
		plants.baleObject = w.Make("Bale");
		plants.baleObject.AddComponent<Rigidbody>().isKinematic = true;
		plants.baleObject.AddComponent<Bale>();
		plants.grassBaleObject = w.Make("GrassBale");
		plants.grassBaleObject.AddComponent<Rigidbody>().isKinematic = true;
		plants.grassBaleObject.AddComponent<Bale>().baleType = T.GRASS;
	}

	[Theory]
	[InlineData(T.WHEAT)]
	[InlineData(T.CORN)]
	public void Bale(T crop)
	{
		using (World w = new World())
		{
			BaleFarm(w);
			ToolBaller baler = w.Rig<ToolBaller>(new Vector3(1, 2, 1));
			baler.baleSpawnPosition = w.Make("Spawn", w.rig.transform, new Vector3(0, 1, 0)).transform;
			baler.baleEndPosition = w.Make("End", w.rig.transform, new Vector3(0, 1, -2)).transform;
			GameSlots.GameSlot slot = w.OpenFarm();
			w.Tile(0, crop, 5, 1200);
			w.Tile(1, crop, 5, 1200);
			w.RigOn();

			// After tile 0 the bale is a kinematic child of the rig. After tile 2 it is released
			// with no parent and a non-kinematic body, and tile 1 is left empty at stage 6.
			w.DriveTo(0);
			Assert.Same(w.rig.transform, baler.bale.transform.parent);
			Assert.True(baler.bale.GetComponent<Rigidbody>().isKinematic);
			w.DriveTo(2);
			GameObject bale = baler.bale;
			Assert.Null(bale.transform.parent);
			Assert.False(bale.GetComponent<Rigidbody>().isKinematic);
			AssertTile(w.tiles[1], T.NOTHING, 6, 1);
			// After 2.5 more units the field lists a single bale at the released bale's position.
			// The reload is expected to put a non-kinematic Bale(Clone) there whose data is that
			// listed entry.
			Host.Run(2.5f);
			Vector3 at = Assert.Single(w.fields.bales).getPosition();
			Assert.Equal(bale.transform.position, at);
			Host.Run(30);
			Assert.Empty(Host.errors);

			w.Restart();
			BaleFarm(w);
			w.Wake();
			w.game.SetSlot(slot);
			Host.Frame();

			GameObject loaded = GameObject.Find("Bale(Clone)");
			Assert.Equal(at, loaded.transform.position);
			Assert.False(loaded.GetComponent<Rigidbody>().isKinematic);
			Assert.Same(Assert.Single(w.fields.bales), loaded.GetComponent<Bale>().data);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void Fields_BalesRespawnAsTheirKind()
	{
		using (World w = new World())
		{
			BaleFarm(w);
			GameSlots.GameSlot slot = w.OpenFarm();
			// One bale of each prefab is made active and SaveBales writes them; after the reload,
			// the clone names show each bale was spawned from its own prefab.
			foreach (GameObject prefab in new[] { Plants.GetInstance().grassBaleObject, Plants.GetInstance().baleObject })
			{
				Object.Instantiate(prefab).GetComponent<Bale>().isActive = true;
			}
			Host.Run(2.5f);
			w.fields.SaveBales();

			w.Restart();
			BaleFarm(w);
			w.Wake();
			w.game.SetSlot(slot);
			Host.Frame();
			Assert.NotNull(GameObject.Find("GrassBale(Clone)"));
			Assert.NotNull(GameObject.Find("Bale(Clone)"));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void LoadGrassAndStraw()
	{
		using (World w = new World())
		{
			w.Farm(0, 2, 4);
			ToolGrassLoader loader = w.Rig<ToolGrassLoader>(new Vector3(5, 2, 1), 0, 500);
			loader.hay = World.Product("Hay");
			loader.straw = World.Product("Straw");
			w.OpenFarm();
			// Grass at stage 5 loads as grass, grass at stage 7 as hay and wheat at stage 5 as
			// straw, each with the tile's full quantity, and every tile is left empty at stage 6.
			w.Tile(0, T.GRASS, 5, 18);
			w.Tile(1, T.GRASS, 7, 54);
			w.Tile(2, T.WHEAT, 5, 11);
			w.RigOn();

			w.DriveTo(2);

			Assert.Equal(18, w.rigTractor.GetCargo(w.grass).amount);
			Assert.Equal(54, w.rigTractor.GetCargo(loader.hay).amount);
			Assert.Equal(11, w.rigTractor.GetCargo(loader.straw).amount);
			Assert.All(w.tiles, t => AssertTile(t, T.NOTHING, 6, 1));
			Assert.Empty(Host.errors);
		}
	}
}
