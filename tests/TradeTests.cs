/*
 * Exercises trading and production: building popups and their action lists, dealer boxes that buy,
 * sell, load and unload between stores, buildings and the player's truck, seed loading, building
 * upgrades and capacities, animal feeding and output, prices and price events, map sales with
 * delayed payment, and coin payments. Helpers build fixtures such as a fed cow herd, a stock
 * readout, listed sell-point products, price events and map goods boxes. Each test sets up a
 * World, calls Core, adds objects, then wakes with a slot, and coin assertions count changes from
 * Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Actions = FarmBuildingAction.FarmBuildingActions;
using Kind = FarmBuildingUpgrade.FarmBuildingUpgradeTypes;
using Note = MGNotifications.NotificationTypes;

public class TradeTests
{
	/// <summary>
	/// Coin balance a freshly woken slot is expected to hold; coin assertions are written as
	/// offsets from it.
	/// </summary>
	const int Start = 999999999;

	/// <summary>
	/// buyItem is handed this listener's GameObject, and heard shows which of the two methods ran
	/// last.
	/// </summary>
	class PurchaseListener : MonoBehaviour
	{
		public string heard;

		void purchaseSuccessful()
		{
			heard = "purchaseSuccessful";
		}

		void purchaseFailed()
		{
			heard = "purchaseFailed";
		}
	}

	static void Click(GameObject button)
	{
		button.GetComponent<Button>().onClick.Invoke();
	}

	/// <summary>
	/// Two cows eating 2 hay (then silage) each per 60 s period and giving 3 milk (weight 2) each,
	/// scaled by the feed's multiplier, their update due 130 s ago: three periods.
	/// </summary>
	static FarmAnimal Herd(int hay, int silage, int dairyCapacity, float silageMulti = 1f)
	{
		FarmProduct hayP = World.Product("Hay"), silageP = World.Product("Silage"), milk = World.Product("Milk", 2);
		FarmAnimal cow = World.Animal("Cow");
		FarmBuilding silo = World.Building("Silo", 500, hayP, silageP);
		cow.building = World.Building<FarmBuilding>("Shed", 0, b => b.animals = new[] { cow }, cow);
		cow.consume = new[] {
			new FarmAnimal.FarmProductConsume { product = hayP, units = 2, building = silo },
			new FarmAnimal.FarmProductConsume { product = silageP, units = 2, building = silo, multiplayer = silageMulti }
		};
		cow.produce = new[] { new FarmAnimal.FarmProductProduce { product = milk, units = 3, isModified = true, building = World.Building("Dairy", dairyCapacity, milk) } };
		// The shed holds two cows, which doubles both what is eaten and what is produced.
		cow.building.GetProduct(cow).amount = 2;
		silo.GetProduct(hayP).amount = hay;
		silo.GetProduct(silageP).amount = silage;
		// Backdating the saved next-update time makes the feeding periods already due when the cow
		// next refreshes.
		PlayerPrefs.SetInt("building_Cow_" + GameController.getInstance().currentSlot + "_next_update", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 130);
		return cow;
	}

	/// <summary>
	/// Hay, silage and milk in stock.
	/// </summary>
	static int[] Stock(FarmAnimal cow)
	{
		// Hay and silage are read from each consume entry's building, then milk from the dairy, in
		// that order.
		return cow.consume.Select(c => c.building.GetProduct(c.product).amount).Append(cow.produce[0].building.GetProduct(cow.produce[0].product).amount).ToArray();
	}

	static FarmSellPoint.FarmSellPointProduct Listed(FarmProduct product, float price)
	{
		return new FarmSellPoint.FarmSellPointProduct { product = product, currentPrice = price };
	}

	static FarmPriceEvent PriceEvent(FarmProduct product, float multi)
	{
		// The texts use the <NAME> and <VALUE> placeholders, which GetText fills with the product
		// name and the percentage change.
		return Host.LoadAsset<FarmPriceEvent>(e => {
			e.product = product;
			e.priceMulti = multi;
			e.upText = new[] { "<NAME> up by <VALUE>%" };
			e.downText = new[] { "<NAME> down by <VALUE>%" };
		});
	}

	static MapGoodsBox Goods(World w, int level, FarmProduct product)
	{
		// distanceLevel decides the payout: level 0 pays at once, while level 1 defers the sale to
		// delayedSell.
		MapGoodsBox box = w.Add<MapGoodsBox>("Goods" + level);
		box.distanceLevel = level;
		box.time = w.Add<Text>("Time", box.transform);
		box.goods = new[] { new MapGoodsBox.MapGoods { product = product, price = w.Add<Text>("Price", box.transform) } };
		return box;
	}

	[Fact]
	public void BuildingPopup()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat"), corn = World.Product("Corn"), seed = World.Product("Seed");
			w.Core();
			BuildingPopup popup = w.Popups(wheat);
			FarmBuilding barn = World.Building<FarmBuilding>("Barn", 100, b => {
				// Three actions give three buttons: SELL opens the sell box for wheat, GET lists
				// the barn's stock, and BUY lists its sellProducts.
				b.actions = new[] { World.Act(Actions.SELL, wheat), World.Act(Actions.GET), World.Act(Actions.BUY) };
				b.sellProducts = new[] { seed };
			}, wheat, corn);
			BuildingActivator door = w.Add<BuildingActivator>("Door", null, new Vector3(100, 0, 102));
			World.Box(door.gameObject, new Vector3(4, 2, 4));
			door.building = barn;
			w.WakeWithSlot();
			Host.Frame();
			Button button = UIControl.GetInstance().buildingButton;
			Assert.True(button.gameObject.activeSelf);

			button.onClick.Invoke();
			Host.Frame();
			Assert.True(popup.content.activeSelf);
			Assert.Equal("Barn", popup.header.text);
			Assert.Equal(3, popup.actionsContent.childCount);
			// Clicks action button i, lets a frame pass, then collects the dealer boxes the select
			// popup built.
			Func<int, ProductDealerBox[]> open = i => {
				popup.actionsContent.GetChild(i).GetComponent<Button>().onClick.Invoke();
				Host.Frame();
				Transform list = popup.selectPopup.content.transform;
				return Enumerable.Range(0, list.childCount).Select(c => list.GetChild(c).GetComponent<ProductDealerBox>()).ToArray();
			};
			open(0);
			Assert.True(SellProductBox.GetInstance().content.activeSelf);
			Assert.Same(wheat, SellProductBox.GetInstance().product);
			ProductDealerBox[] boxes = open(1);
			Assert.True(popup.selectPopup.gameObject.activeSelf);
			// GET lists the barn's own products as FARM boxes, and BUY lists the store products as
			// STORE boxes.
			Assert.Equal(new[] { wheat, corn }, boxes.Select(b => b.product));
			Assert.All(boxes, b => Assert.Equal(ProductDealerBox.BoxType.FARM, b.boxType));
			boxes = open(2);
			Assert.Same(seed, boxes.Single().product);
			Assert.Equal(ProductDealerBox.BoxType.STORE, boxes[0].boxType);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// The list copies a STORE template; the FARM copy must not sell what it loads.
	/// </summary>
	[Fact]
	public void FarmBoxFromStoreTemplateListensAsFarm()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat");
			w.Core();
			BuildingPopup popup = w.Popups(wheat);
			Vehicle truck = w.Truck(20, wheat);
			w.WakeWithSlot();
			FarmBuilding barn = World.Building("Barn", 50, wheat);
			barn.GetProduct(wheat).amount = 15;
			w.player.EnterVehicle(truck);
			// The FARM list is built by copying the STORE template, so this checks that the copy
			// takes the FARM role.
			EventsManager.GetInstance().ShowBuildingLoadPopup(barn, new List<FarmProduct> { wheat }, true);
			ProductDealerBox box = popup.selectPopup.content.transform.GetChild(0).GetComponent<ProductDealerBox>();

			box.slider.value = 5;
			Click(box.loadButton);
			Assert.Equal(5, truck.GetCargo(wheat).amount);
			Assert.False(box.sellButton.activeSelf);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// A slider at 27 with packs of 10 pays for 2 packs and loads 20.
	/// </summary>
	[Fact]
	public void StoreBuyAndSell()
	{
		using (World w = new World())
		{
			FarmProduct seed = World.Product<FarmProduct>("Seed", 1, 8, p => p.unit_pack = 10);
			w.Core();
			Vehicle truck = w.Truck(100, seed);
			GameObject go = w.Make("Store");
			go.SetActive(false);
			ProductDealerBox box = w.DealerBox(go, seed);
			GameSlots.GameSlot slot = w.WakeWithSlot();
			w.player.EnterVehicle(truck);
			go.SetActive(true);

			box.slider.value = 27;
			// With packs of 10 and a price of 8 per pack, a slider at 27 rounds down to 2 packs:
			// 16 coins and 20 seed.
			Click(box.buyButton);
			Assert.Equal(Start - 16, slot.coins);
			Assert.Equal(20, truck.GetCargo(seed).amount);

			box.slider.value = 10;
			// Selling 10 units, one pack, returns 4 coins and leaves 10 in the truck.
			Click(box.sellButton);
			Assert.Equal(Start - 16 + 4, slot.coins);
			Assert.Equal(10, truck.GetCargo(seed).amount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void LoadAndUnloadAtBuilding()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat"), hay = World.Product("Hay");
			FarmAnimal cow = World.Animal("Cow");
			w.Core();
			BuildingPopup popup = w.Popups(wheat);
			Vehicle truck = w.Truck(20, wheat, cow);
			GameObject boxes = w.Make("Boxes");
			boxes.SetActive(false);
			ProductDealerBox grain = w.DealerBox(w.Make("Grain", boxes.transform), wheat);
			ProductDealerBox cattle = w.DealerBox(w.Make("Cattle", boxes.transform), cow);
			w.WakeWithSlot();
			FarmBuilding barn = World.Building("Barn", 50, wheat, hay);
			CowShedBuilding shed = World.Building<CowShedBuilding>("Shed", 0, s => s.upgrades = new[] { World.Places(cow, 2) }, cow);
			barn.GetProduct(wheat).amount = 15;
			barn.GetProduct(hay).amount = 40;
			grain.boxType = cattle.boxType = ProductDealerBox.BoxType.FARM;
			grain.building = barn;
			grain.buildingProduct = barn.GetProduct(wheat);
			cattle.building = shed;
			cattle.buildingProduct = shed.GetProduct(cow);
			w.player.EnterVehicle(truck);
			boxes.SetActive(true);

			grain.slider.value = 20;
			// The slider asks for 20 but the barn holds only 15 wheat, so 15 move and the barn
			// empties.
			Click(grain.loadButton);
			Assert.Equal(0, barn.GetProduct(wheat).amount);
			Assert.Equal(15, truck.GetCargo(wheat).amount);
			// The barn has 50 capacity and 40 hay, so only 10 wheat fit back and 5 stay on the
			// truck.
			Click(grain.unloadButton);
			Assert.Equal(10, barn.GetProduct(wheat).amount);
			Assert.Equal(5, truck.GetCargo(wheat).amount);

			truck.AddCargo(cow, 3);
			// The shed has places for 2 cows, so 2 of the 3 unload and 1 stays on the truck.
			Click(cattle.unloadButton);
			Assert.Equal(2, shed.GetProduct(cow).amount);
			Assert.Equal(1, truck.GetCargo(cow).amount);
			Assert.False(popup.noAnimalSpacePopup.activeSelf);
			// With the shed full nothing moves, and the no-space popup shows instead.
			Click(cattle.unloadButton);
			Assert.Equal(2, shed.GetProduct(cow).amount);
			Assert.Equal(1, truck.GetCargo(cow).amount);
			Assert.True(popup.noAnimalSpacePopup.activeSelf);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void SellBuildingStock()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat", 1, 10);
			w.Core();
			w.Popups(wheat);
			GameSlots.GameSlot slot = w.WakeWithSlot();
			FarmBuilding barn = World.Building("Barn", 100, wheat);
			barn.GetProduct(wheat).amount = 30;
			SellProductBox sell = SellProductBox.GetInstance();
			sell.ShowPopup(wheat, barn);
			// The slider opens at the building's whole stock of 30.
			Assert.Equal(30, sell.slider.value);

			sell.slider.value = 12;
			Click(sell.sellButton);
			// Selling 12 wheat listed at 10 pays 60, which is 5 per unit.
			Assert.Equal(Start + 60, slot.coins);
			Assert.Equal(18, barn.GetProduct(wheat).amount);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void LoadSeed()
	{
		using (World w = new World())
		{
			FarmProduct seed = World.Product("Seed"), wheat = World.Product("Wheat");
			w.Core();
			BuildingPopup popup = w.Popups(seed);
			Vehicle tractor = w.Truck(0);
			FieldTool drill = w.Tool(World.VehicleData<FarmTool>("Drill", 30, seed, wheat), new Vector3(0, 0, 47));
			LoadSeedItem item = w.Add<LoadSeedItem>("SeedItem", popup.content.transform);
			item.label = w.Add<Text>("Label", item.transform);
			item.icon = w.Add<Image>("Icon", item.transform);
			item.amount = w.Add<Text>("Amount", item.transform);
			item.loadButton = w.Add<Button>("Load", item.transform).gameObject;
			FarmBuilding silo = item.building = World.Building("Silo", 100, seed, wheat);
			item.product = seed;
			w.WakeWithSlot();
			silo.GetProduct(seed).amount = 50;
			w.player.EnterVehicle(tractor);
			tractor.AttachTool(drill);
			drill.AddCargo(wheat, 10);
			EventsManager.GetInstance().ShowBuildingPopup(silo);
			Assert.Equal("50", item.amount.text);

			// Loading first empties the drill's 10 wheat back into the silo, then fills it to its
			// capacity of 30 with seed (50 - 30 = 20 left), and closes the popup.
			Click(item.loadButton);
			Assert.Equal(10, silo.GetProduct(wheat).amount);
			Assert.False(drill.HasCargo(wheat));
			Assert.Equal(30, drill.GetCargo(seed).amount);
			Assert.Equal(20, silo.GetProduct(seed).amount);
			Assert.False(popup.content.activeSelf);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void BuildingCapacityAndUpgrades()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat", 2);
			w.Core();
			GameSlots.GameSlot slot = w.WakeWithSlot();
			FarmBuildingUpgrade bigger = World.Upgrade<FarmBuildingUpgrade>("BarnCapacity", Kind.CAPACITY, null, 50, 200, 80, 300);
			FarmBuildingUpgrade store = World.Upgrade<FarmBuildingUpgrade>("BarnStore", Kind.CAPACITY, u => u.inappType = Inapp.Type.GOOGLE, 1, 500);
			FarmBuilding barn = World.Building<FarmBuilding>("Barn", 100, b => b.upgrades = new[] { bigger, store }, wheat);
			barn.GetProduct(wheat).amount = 30;
			// Wheat weighs 2, so 30 units use 60 of 100 and leave 40.
			Assert.Equal(40, barn.GetAvaiableCapacity());

			int coins = slot.coins;
			// Each step is the coins paid and the resulting maximum: level 1 costs 50 for 200,
			// level 2 costs 80 for 300, and a third buy past the last level costs nothing and
			// leaves 300.
			foreach (int[] step in new[] { new[] { 50, 200 }, new[] { 80, 300 }, new[] { 0, 300 } })
			{
				bigger.Buy(1, bigger.GetPrice());
				coins -= step[0];
				Assert.Equal(coins, slot.coins);
				Assert.Equal(step[1], barn.GetMaxCapacity());
				Assert.Equal(step[1] - 60, barn.GetAvaiableCapacity());
			}

			// An upgrade with a GOOGLE in-app type is not unlocked by Buy and takes no coins.
			store.Buy(1, store.GetPrice());
			Assert.False(store.unlocked);
			Assert.Equal(coins, slot.coins);
			Assert.Equal(300, barn.GetMaxCapacity());
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void AnimalsProduce()
	{
		using (World w = new World())
		{
			w.Core();
			w.WakeWithSlot();
			FarmAnimal cow = Herd(100, 0, 50);
			// Three periods for two cows eat 2 × 2 × 3 = 12 hay (100 to 88) and make 2 × 3 × 3 =
			// 18 milk, which weighs 36 and fits the dairy's 50.
			Host.Run(5.1f);
			Assert.Equal(new[] { 88, 0, 18 }, Stock(cow));
			// A further 5 s does not reach the next 60 s period, so the stock is unchanged.
			Host.Run(5);
			Assert.Equal(new[] { 88, 0, 18 }, Stock(cow));
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void PricesAndPriceEvents()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat", 1, 40), corn = World.Product("Corn", 1, 40);
			w.Core();
			FarmEconomy economy = w.Add<FarmEconomy>("Economy");
			economy.sellPoints.Add(Host.LoadAsset<FarmSellPoint>(p => p.sellProducts = new[] { Listed(wheat, 0), Listed(corn, 0) }));
			w.WakeWithSlot();
			FarmPriceEvent news = PriceEvent(wheat, 1.25f);
			w.game.currentEvent = news;
			FarmSellPoint.FarmSellPointProduct[] listed = economy.sellPoints[0].sellProducts;
			// The first call applies the event exactly: wheat is 40 × 1.25 = 50, and corn stays at
			// its base of 40.
			economy.SetNewPrices();
			Assert.Equal(50f, listed[0].currentPrice);
			Assert.Equal(40f, listed[1].currentPrice);

			HashSet<float> seen = new HashSet<float>();
			// Later calls vary each price within 10 percent of that value, and over 20 tries corn
			// must take more than one value.
			for (int i = 0; i < 20; i++)
			{
				economy.SetNewPrices();
				Assert.InRange(listed[0].currentPrice, 45f, 55f);
				Assert.InRange(listed[1].currentPrice, 36f, 44f);
				seen.Add(listed[1].currentPrice);
			}
			Assert.True(seen.Count > 1);
			Assert.Equal("Wheat up by 25%", news.GetText());
			news.priceMulti = 0.5f;
			Assert.Equal("Wheat down by 50%", news.GetText());
		}
	}

	[Fact]
	public void SellGoodsByMap()
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat", 1, 40);
			w.Core();
			Vehicle truck = w.Truck(100, wheat);
			MapGoodsBox near = Goods(w, 0, wheat), far = Goods(w, 1, wheat);
			GameSlots.GameSlot slot = w.WakeWithSlot();
			w.player.EnterVehicle(truck);
			truck.AddCargo(wheat, 10);
			// The near box pays at once: 10 wheat for 200 coins, 20 each, and the cargo is gone.
			near.SellGoods();
			Assert.Equal(Start + 200, slot.coins);
			Assert.Null(truck.GetCargo(wheat));

			truck.AddCargo(wheat, 10);
			// The far box removes the cargo but pays nothing yet; the sale waits in delayedSell.
			far.SellGoods();
			Host.Run(5.1f);
			Assert.Equal(Start + 200, slot.coins);
			Assert.Null(truck.GetCargo(wheat));

			w.Restart();
			w.Core();
			w.Wake();
			slot = w.game.gameSlots.GetSlots()[0];
			w.game.SetSlot(slot);
			DelayedSell.DelayedProduct sale = w.game.delayedSell.products.Single();
			// The pending sale was saved with the slot and reloads at 220, above the 200 the near
			// box paid.
			Assert.Equal(220f, sale.price);
			// Zeroing the remaining time lets the next update pay the sale out: 200 + 220 = 420,
			// and the list empties.
			sale.time = 0;
			Host.Run(5.1f);
			Assert.Equal(Start + 420, slot.coins);
			Assert.Empty(w.game.delayedSell.products);
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void UpgradeLevelsPricesAndKeys()
	{
		using (World w = new World())
		{
			w.Core();
			w.WakeWithSlot();
			FarmBuildingUpgrade levels = World.Upgrade<FarmBuildingUpgrade>("Levels", Kind.CAPACITY, u => u.coinPrice = 999, 50, 200, 80, 300);
			// Level 0 has not been bought: the price is the first level's 50, and the value is 0.
			Assert.Equal(0, levels.GetCurrentLevel());
			Assert.Equal(1, levels.GetNextUpgrade().level);
			Assert.Equal(50, levels.GetPrice());
			Assert.Equal(0f, levels.GetValue());
			Assert.False(levels.unlocked);

			levels.AddLevel();
			// AddLevel saves the level in PlayerPrefs, and the price and value move to the next
			// level's 80 and the bought level's 200.
			Assert.True(PlayerPrefs.HasKey("Levels_1_1"));
			Assert.Equal(1, levels.GetCurrentLevel());
			Assert.Equal(80, levels.GetPrice());
			Assert.Equal(200f, levels.GetValue());
			Assert.True(levels.HasNextUpgrade());

			// A third AddLevel past the last level keeps level 2; with no next level the price
			// falls back to coinPrice, 999.
			levels.AddLevel();
			levels.AddLevel();
			Assert.Equal(2, levels.GetCurrentLevel());
			Assert.Null(levels.GetNextUpgrade());
			Assert.False(levels.HasNextUpgrade());
			Assert.Equal(999, levels.GetPrice());
			Assert.Equal(300f, levels.GetValue());

			// With no level list, price is coinPrice and value stays 0 until bought, when it
			// becomes value, and the upgrade is unlocked with nothing further.
			FarmBuildingUpgrade single = World.Upgrade<FarmBuildingUpgrade>("Single", Kind.AI, u => { u.coinPrice = 70; u.value = 5; });
			Assert.Equal(70, single.GetPrice());
			Assert.Equal(0f, single.GetValue());
			Assert.True(single.HasNextUpgrade());
			Assert.False(single.IsActive());
			single.AddLevel();
			Assert.True(single.IsActive());
			Assert.Equal(5f, single.GetValue());
			Assert.True(single.unlocked);
			Assert.False(single.HasNextUpgrade());

			// Levels and unlocks are kept per slot, so a new slot starts from level 0 again.
			w.game.SetSlot(w.game.gameSlots.CreateSlot());
			Assert.Equal(0, levels.GetCurrentLevel());
			Assert.False(single.unlocked);
		}
	}

	[Fact]
	public void BuildingCapacities()
	{
		using (World w = new World())
		{
			FarmProduct stone = World.Product("Stone", 40);
			FarmAnimal cow = World.Animal("Cow", 6), sheep = World.Animal("Sheep");
			w.Core();
			w.WakeWithSlot();
			FarmBuildingUpgrade bigger = World.Upgrade<FarmBuildingUpgrade>("BarnCapacity", Kind.CAPACITY, null, 10, 250);
			FarmBuilding barn = World.Building<FarmBuilding>("Barn", 100, b => { b.animalCapacity = 10; b.upgrades = new[] { bigger }; }, stone, cow);
			barn.GetProduct(stone).amount = 3;
			barn.GetProduct(cow).amount = 1;
			Assert.Equal(100, barn.GetMaxCapacity());
			// Three stones of weight 40 use 120 of 100, and available capacity reports 0 rather
			// than a negative number.
			Assert.Equal(0, barn.GetAvaiableCapacity());
			// One cow of weight 6 against an animal capacity of 10 leaves 4.
			Assert.Equal(4, barn.GetAvaiableAnimalCapacity());

			bigger.Buy(1, bigger.GetPrice());
			Assert.Equal(250, barn.GetMaxCapacity());
			// After the upgrade to 250, 250 - 120 = 130 is free, and animal space rises to 14.
			Assert.Equal(130, barn.GetAvaiableCapacity());
			Assert.Equal(14, barn.GetAvaiableAnimalCapacity());

			CowShedBuilding shed = World.Building<CowShedBuilding>("Shed", 0, s => s.upgrades = new[] { World.Places(cow, 5), World.Places(sheep, 4) }, cow, sheep);
			shed.GetProduct(cow).amount = 2;
			// Places upgrades give 5 cows and 4 sheep, 9 in all; with 2 cows, 3 cow places remain.
			Assert.Equal(9, shed.GetMaxCapacity());
			Assert.Equal(5, shed.GetMaxCapacity(cow));
			Assert.Equal(3, shed.GetAvaiableCapacity(cow));
			Assert.Equal(4, shed.GetAvaiableCapacity(sheep));
		}
	}

	/// <summary>
	/// No coin changes after the new run starts.
	/// </summary>
	[Fact]
	public void CapacityUpgradeFromEarlierRunCountsOnLoad()
	{
		using (World w = new World())
		{
			// A fresh upgrade object is built in each run, so the second run only sees the
			// purchase through saved data.
			Func<FarmBuildingUpgrade> bigger = () => World.Upgrade<FarmBuildingUpgrade>("ShedCapacity", Kind.CAPACITY, null, 10, 50);
			w.Core();
			w.WakeWithSlot();
			FarmBuildingUpgrade bought = bigger();
			bought.Buy(1, bought.GetPrice());

			w.Restart();
			w.Core();
			w.Wake();
			w.game.SetSlot(w.game.gameSlots.GetSlots()[0]);
			FarmAnimal cow = World.Animal("Cow", 6);
			FarmBuilding shed = World.Building<FarmBuilding>("Shed", 0, b => { b.animalCapacity = 10; b.upgrades = new[] { bigger() }; }, cow);
			shed.GetProduct(cow).amount = 1;
			// The saved level raises the shed's animal room, giving the same 14 as right after
			// buying in BuildingCapacities.
			Assert.Equal(14, shed.GetAvaiableAnimalCapacity());
		}
	}

	[Theory]
	[InlineData(8, 100, 50, 0, 96, 18, 1, 0)]
	[InlineData(8, 0, 50, 0, 0, 12, 2, 0)]
	[InlineData(100, 0, 20, 88, 0, 10, 0, 1)]
	[InlineData(8, 100, 50, 0, 96, 24, 1, 0, 2f)]
	public void AnimalShortagesAndOverflow(int hay, int silage, int dairy, int hayLeft, int silageLeft, int milk, int noFood, int spaceFull, float silageMulti = 1f)
	{
		using (World w = new World())
		{
			w.Core();
			w.WakeWithSlot();
			FarmAnimal cow = Herd(hay, silage, dairy, silageMulti);
			List<MGNotifications.Notification> sent = MGNotifications.GetInstance().notifications;
			// Only notifications added by this refresh are counted.
			int before = sent.Count;
			cow.Refresh();
			Assert.Equal(new[] { hayLeft, silageLeft, milk }, Stock(cow));
			Assert.Equal(noFood, sent.Skip(before).Count(n => n.type == Note.NO_FOOD));
			Assert.Equal(spaceFull, sent.Skip(before).Count(n => n.type == Note.SPACE_FULL));
		}
	}

	/// <summary>
	/// The event on wheat changes the sell point's wheat price, not corn's.
	/// </summary>
	[Theory]
	[InlineData(0f, 4, 28)]
	[InlineData(1.5f, 6, 42)]
	[InlineData(0.5f, 2, 14)]
	public void SellPricesFollowTheirOwnPriceEvent(float multi, int wheatSell, int wheatAtPoint)
	{
		using (World w = new World())
		{
			FarmProduct wheat = World.Product("Wheat", 1, 7), corn = World.Product("Corn", 1, 7), rape = World.Product("Rape", 1, 7);
			w.Core();
			w.WakeWithSlot();
			FarmSellPoint point = Host.LoadAsset<FarmSellPoint>(p => p.sellProducts = new[] { Listed(wheat, 55), Listed(corn, 55) });
			// A multiplier of 0 stands for the case with no price event.
			if (multi > 0) w.game.currentEvent = PriceEvent(wheat, multi);
			Assert.Equal(wheatSell, wheat.sellCoinPrice);
			Assert.Equal(4, corn.sellCoinPrice);
			// The listed 55 pays 28 for corn and is scaled by the wheat event to 42 or 14; rape is
			// not listed, so its own sell price of 4 is paid.
			Assert.Equal(wheatAtPoint, point.GetPrice(wheat));
			Assert.Equal(28, point.GetPrice(corn));
			Assert.Equal(4, point.GetPrice(rape));
		}
	}

	[Theory]
	[InlineData(19, false)]
	[InlineData(20, true)]
	public void PaymentNeedsTheCoins(int coins, bool paid)
	{
		using (World w = new World())
		{
			w.Core();
			PurchaseListener listener = w.Add<PurchaseListener>("Listener");
			GameSlots.GameSlot slot = w.WakeWithSlot();
			FarmBuildingUpgrade upgrade = World.Upgrade<FarmBuildingUpgrade>("Silo", Kind.CAPACITY, null, 20, 200);
			slot.coins = coins;
			// Paying 20 succeeds only with at least 20 coins: 20 coins buy the level and leave 0,
			// while 19 leave both the level and the coins unchanged.
			MGPaymentSystem.getInstance().internalPurchese(upgrade, 1, 20);
			Assert.Equal(paid ? 1 : 0, upgrade.GetCurrentLevel());
			Assert.Equal(paid ? 0 : coins, slot.coins);

			slot.coins = coins;
			// Two seeds at 10 cost 20, and the listener records success or failure under the same
			// rule.
			MGPaymentSystem.getInstance().buyItem(World.Product("Seed", 1, 10), 2, listener.gameObject);
			Assert.Equal(paid ? 0 : coins, slot.coins);
			Assert.Equal(paid ? "purchaseSuccessful" : "purchaseFailed", listener.heard);
		}
	}
}
