/*
 * Tests the game's interface scripts, each inside a fresh World that is disposed when the test
 * ends: the settings popup, the main menu and info links, buying a field, the map accordion, the
 * newspaper popup, notifications, the tutorial, farm assistants and restoring purchases. Each test
 * builds only the objects it needs through World helpers and calls Wake or WakeWithSlot so their
 * start-up code runs. It then advances time with Host.Frame or Host.Run before asserting.
 * Persistence tests either Restart and rebuild the same objects, or empty the in-memory data
 * before waking, so the asserted values have to be loaded back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class UITests
{
	/// <summary>
	/// Sits on the same GameObject as RestorePurchases and counts how often
	/// restoreTransactionsFailed reaches it; the method is private, so only Unity's name-based
	/// messaging can call it.
	/// </summary>
	class RestoreListener : MonoBehaviour
	{
		public int failed;

		void restoreTransactionsFailed()
		{
			failed++;
		}
	}

	/// <summary>
	/// Wires each slider's onValueChanged to the matching popup handler, so setting a slider's
	/// value in a test runs the same handler a drag would; the test calls it again after Restart to
	/// build the popup it reads there.
	/// </summary>
	static SettingsPopup Settings(World w)
	{
		SettingsPopup settings = w.Ui<SettingsPopup>("Settings");
		settings.soundSlider = w.Ui<Slider>("Sound", settings.transform);
		settings.musicSlider = w.Ui<Slider>("Music", settings.transform);
		settings.sensitivitySlider = w.Ui<Slider>("Sensitivity", settings.transform);
		settings.soundSlider.onValueChanged.AddListener(v => settings.SoundChanged());
		settings.musicSlider.onValueChanged.AddListener(v => settings.MusicChanged());
		settings.sensitivitySlider.onValueChanged.AddListener(v => settings.SensitivityChanged());
		return settings;
	}

	[Fact]
	public void SettingsReachTheMusicAndAreKept()
	{
		using (World w = new World())
		{
			SettingsPopup settings = Settings(w);
			AudioSource music = w.Make("Music").AddComponent<AudioSource>();
			music.gameObject.AddComponent<GameMusic>();
			w.Wake();
			Host.Frame();

			// The music slider at 0.3 must set the music volume to 0.3 at once. After Restart, the
			// rebuilt sliders must come back as 0.2, 0.3 and 0.4 and be applied to the new music
			// source by its first frame.
			settings.soundSlider.value = 0.2f;
			settings.musicSlider.value = 0.3f;
			settings.sensitivitySlider.value = 0.4f;
			Assert.Equal(0.3f, music.volume);

			w.Restart();
			settings = Settings(w);
			music = w.Make("Music").AddComponent<AudioSource>();
			music.gameObject.AddComponent<GameMusic>();
			w.Wake();
			Host.Frame();
			Assert.Equal(0.2f, settings.soundSlider.value);
			Assert.Equal(0.3f, settings.musicSlider.value);
			Assert.Equal(0.4f, settings.sensitivitySlider.value);
			Assert.Equal(0.3f, music.volume);
		}
	}

	[Fact]
	public void MainMenuAndInfoLinks()
	{
		using (World w = new World())
		{
			UIControl hud = w.HUD();
			MainMenu menu = w.Ui<MainMenu>("MainMenu");
			UIInfoPopup info = w.Ui<UIInfoPopup>("Info");
			OpenURL link = w.Ui<OpenURL>("Link");
			link.URL = "http://farm.example/help";
			w.Add<EventsManager>("EventsManager");
			w.Wake();

			// Opening moves the menu to y = -70 and sets the HUD's isMenuOpen flag; closing
			// returns it to 0 and clears the flag.
			menu.OpenMenu();
			Assert.Equal(-70f, menu.transform.localPosition.y);
			Assert.True(hud.isMenuOpen);
			menu.CloseMenu();
			Assert.Equal(0f, menu.transform.localPosition.y);
			Assert.False(hud.isMenuOpen);

			// Both info buttons and the OpenURL link are checked through the last address the host
			// reports as opened.
			info.OpenDevPage();
			Assert.Equal("http://studio.example", Application.lastOpenedURL);
			info.OpenRate();
			Assert.Equal(info.rateUrlAndroid, Application.lastOpenedURL);
			link.OnPointerClick(new PointerEventData());
			Assert.Equal("http://farm.example/help", Application.lastOpenedURL);
		}
	}

	[Fact]
	public void BuyAField()
	{
		using (World w = new World())
		{
			w.Core();
			UIControl hud = w.HUD();
			w.Plants(World.Product("Corn"));
			Field field = w.Field(2, new[] { Vector3.zero, Vector3.right }, false);
			// The activator stands on the player with a unit box, so the first frame already shows
			// the field popup.
			FieldActivator activator = w.Make("FieldActivator", null, w.player.transform.position).AddComponent<FieldActivator>();
			activator.field = field.fieldObject;
			World.Box(activator.gameObject, Vector3.one);
			GameSlots.GameSlot slot = w.WakeWithSlot();
			Host.Frame();

			Assert.True(hud.fieldPopup.activeSelf);
			Assert.Equal("500", hud.fieldPrice.text);
			// Buying takes the 500 shown from the slot's 999999999 coins, unlocks the field, hides
			// both the activator and the popup, and leaves the field with two plants.
			hud.fieldBuyButton.onClick.Invoke();

			Assert.Equal(999999999 - 500, slot.coins);
			Assert.True(field.fieldObject.IsUnlocked);
			Assert.False(activator.gameObject.activeSelf);
			Assert.False(hud.fieldPopup.activeSelf);
			Assert.Equal(2, field.allPlants.Count);
			Assert.Empty(Host.errors);
		}
	}

	/// <summary>
	/// Builds one accordion item whose building name and description come from name, plus a
	/// clickable map point. item.mapPoint and point.item link the two so that either side can reach
	/// the other.
	/// </summary>
	static MapAccordionItem MapItem(World w, MapAccordion map, string name)
	{
		MapAccordionItem item = w.Ui<MapAccordionItem>(name, map.transform);
		item.gameObject.AddComponent<LayoutElement>();
		item.gameObject.AddComponent<Button>();
		item.header = w.Ui<Image>("Header", item.transform).gameObject;
		item.headerText = w.Ui<Text>("HeaderText", item.transform);
		item.text = w.Ui<Text>("Text", item.transform);
		item.text.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
		item.icon = w.Ui<Image>("Icon", item.transform);
		item.building = Host.LoadAsset<FarmBuilding>(b => { b.buildingName = name; b.buildingDescription = name + " text"; });
		MapAccordionPoint point = w.Ui<MapAccordionPoint>(name + "Point", map.transform);
		point.gameObject.AddComponent<Image>();
		point.gameObject.AddComponent<Button>();
		point.item = item;
		item.mapPoint = point.gameObject;
		return item;
	}

	[Fact]
	public void Map()
	{
		using (World w = new World())
		{
			w.Core();
			Vehicle truck = w.Tractor(World.VehicleData<FarmCar>("Truck", 0), new Vector3(100, 0, 200));
			MapAccordion map = w.Ui<MapAccordion>("MapAccordion", null, false);
			map.playerPoint = w.Ui<Image>("PlayerPoint", map.transform).gameObject;
			MapAccordionItem barn = MapItem(w, map, "Barn");
			MapAccordionItem silo = MapItem(w, map, "Silo");
			map.items = new[] { barn, silo };
			w.WakeWithSlot();
			CrossPlatformInputManager.RegisterVirtualAxis(new CrossPlatformInputManager.VirtualAxis("Vertical"));
			CrossPlatformInputManager.VirtualAxisReference("Vertical").Update(1f);
			w.player.EnterVehicle(truck);

			// With the map open and the throttle held at 1, the truck must stay at (100, 0, 200).
			// The player point is placed at (-515, -210), and the silo item shows its building's
			// description.
			map.gameObject.SetActive(true);
			Host.Run(1f);
			Assert.Equal(new Vector3(100, 0, 200), truck.transform.position);
			Assert.Equal(-515f, map.playerPoint.transform.localPosition.x, 3);
			Assert.Equal(-210f, map.playerPoint.transform.localPosition.y, 3);
			Assert.Equal("Silo text", silo.text.text);

			// Clicking the barn item expands it to 320; half a second later its map point has
			// grown past 1.4 scale.
			barn.GetComponent<Button>().onClick.Invoke();
			Assert.Equal(320f, barn.GetComponent<LayoutElement>().preferredHeight);
			Host.Run(0.5f);
			Assert.True(barn.mapPoint.transform.localScale.x > 1.4f);
			// Selecting the silo through its map point collapses the barn back to 80 and colours
			// the silo point red.
			silo.mapPoint.GetComponent<Button>().onClick.Invoke();
			Host.Run(1f);
			Assert.False(barn.isActive);
			Assert.Equal(80f, barn.GetComponent<LayoutElement>().preferredHeight);
			Assert.Equal(Color.red, silo.mapPoint.GetComponent<Image>().color);

			// With the map closed, the held throttle moves the truck forward along z; after
			// reopening, the silo item can still expand.
			map.gameObject.SetActive(false);
			Host.Run(1f);
			Assert.True(truck.transform.position.z > 200);
			map.gameObject.SetActive(true);
			silo.GetComponent<Button>().onClick.Invoke();
			Assert.Equal(320f, silo.GetComponent<LayoutElement>().preferredHeight);
		}
	}

	[Fact]
	public void Newspaper()
	{
		using (World w = new World())
		{
			w.Core();
			UIControl hud = w.HUD();
			NewspaperMarkActivator mark = w.Make("Newspaper", null, w.player.transform.position).AddComponent<NewspaperMarkActivator>();
			World.Box(mark.gameObject, Vector3.one);
			FarmBuildingUpgrade upgrade = Host.LoadAsset<FarmBuildingUpgrade>(u => { u.inappKey = "silo_capacity"; u.hasLevels = false; u.coinPrice = 100; });
			NewspaperText paper = Host.LoadAsset<NewspaperText>(t => t.upgrade = upgrade);
			// The event raises corn by a factor of 1.25, so <NAME> becomes Corn and <VALUE>
			// becomes 25, the percentage above 1. With an upgrade attached to the newspaper text,
			// the upgrade button is expected to show.
			w.game.currentEvent = Host.LoadAsset<FarmPriceEvent>(e => {
				e.product = World.Product("Corn");
				e.priceMulti = 1.25f;
				e.upText = new[] { "<NAME> prices up by <VALUE>%" };
				e.newspaperText = paper;
			});
			w.WakeWithSlot();
			Host.Frame();

			Assert.True(hud.newspaperPopup.activeSelf);
			Assert.Equal("Corn prices up by 25%", hud.newspaperText.text);
			Assert.True(hud.newspaperUpgradeButton.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Notifications()
	{
		using (World w = new World())
		{
			w.Add<EventsManager>("EventsManager");
			w.Wake();
			int counted = 0;
			// The event is static, so the handler is removed right after the send; left attached,
			// it would keep counting in later tests.
			EventsManager.NotificationCountChange count = () => counted++;
			EventsManager.OnNotificationCountChange += count;
			List<MGNotifications.Notification> kept = MGNotifications.GetInstance().notifications;
			int before = kept.Count;

			MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.NO_FOOD);
			EventsManager.OnNotificationCountChange -= count;

			Assert.Equal(1, counted);
			Assert.Equal(before + 1, kept.Count);
			Assert.Equal(MGNotifications.NotificationTypes.NO_FOOD, kept[kept.Count - 1].type);
		}
	}

	[Fact]
	public void Tutorial()
	{
		using (World w = new World())
		{
			TutorialManager tutorial = w.Add<TutorialManager>("TutorialManager");
			// Only index 8 is filled; the other eight entries stay null.
			tutorial.steps = new GameObject[9];
			tutorial.steps[8] = w.Make("Step8");
			tutorial.steps[8].SetActive(false);
			w.Wake();

			TutorialManager.GetInstance().TriggerTutorial(8);
			Assert.True(tutorial.steps[8].activeSelf);
			// After the step is hidden, triggering it again must leave it hidden: step 8 shows
			// only on its first trigger.
			tutorial.steps[8].SetActive(false);
			TutorialManager.GetInstance().TriggerTutorial(8);
			Assert.False(tutorial.steps[8].activeSelf);
		}
	}

	[Fact]
	public void FarmAssistantsAreSavedAndLoaded()
	{
		using (World w = new World())
		{
			FarmAssistants assistants = FarmAssistants.GetInstance();
			assistants.assistances = new List<FarmAssistants.FarmAssistant> {
				new FarmAssistants.FarmAssistant { name = "Ann", isActive = true },
				new FarmAssistants.FarmAssistant { name = "Bob" }
			};
			assistants.Save();
			// Saving and then emptying the list means the two entries seen after waking can only
			// come from loading. Exactly one was saved as active, so GetAssistantsNumber must
			// return 1.
			assistants.assistances = new List<FarmAssistants.FarmAssistant>();

			w.Core();
			w.Wake();
			Host.Frame();

			Assert.Equal(2, assistants.assistances.Count);
			Assert.Equal(1, assistants.GetAssistantsNumber());
		}
	}

	[Fact]
	public void RestorePurchases()
	{
		using (World w = new World())
		{
			GameObject button = w.Make("Restore");
			button.AddComponent<RestorePurchases>();
			RestoreListener listener = button.AddComponent<RestoreListener>();
			w.Wake();
			// The restore button hides itself on Wake. The test re-enables it before sending
			// OnClick, and that click must report exactly one failed restore to the listener.
			Assert.False(button.activeSelf);

			button.SetActive(true);
			button.SendMessage("OnClick");

			Assert.Equal(1, listener.failed);
		}
	}
}
