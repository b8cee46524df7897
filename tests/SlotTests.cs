/*
 * Exercises game slots end to end: creating them from a new-slot button, listing saved slots in
 * the menu and choosing one, deleting one through a confirmation popup, and how internal and
 * visible slot numbers are handed out. Each test builds a World, calls Core, adds its scene
 * objects and then calls Wake. ListAndChooseASlot saves state, restarts the world and checks that
 * choosing the slot brings that state back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SlotTests
{
	/// <summary>
	/// The menu ("UIMenu") with its slot button template, and the delete popup ("DeleteSlot").
	/// </summary>
	static UIMenu Menu(World w)
	{
		UIMenu menu = w.Ui<UIMenu>("UIMenu");
		menu.content = w.Ui<RectTransform>("Slots", menu.transform);
		// Button() reads slot buttons as children of content, so the menu is expected to fill
		// content with copies of this template, one per saved slot.
		SlotButton template = w.Ui<SlotButton>("SlotButton", menu.transform, false);
		template.gameObject.AddComponent<Button>();
		template.number = w.Ui<Text>("Number", template.transform);
		template.text = w.Ui<Text>("Coins", template.transform);
		template.removeButton = w.Ui<Button>("Remove", template.transform);
		menu.slotButton = template;
		UIDeleteSlot delete = w.Ui<UIDeleteSlot>("DeleteSlot");
		delete.popup = w.Make("Popup", delete.transform);
		delete.popup.SetActive(false);
		return menu;
	}

	static SlotButton Button(UIMenu menu, int index)
	{
		// Child order in content follows slot order, so index 1 is the second slot listed.
		return menu.content.GetChild(index).GetComponent<SlotButton>();
	}

	[Fact]
	public void NewGameSlot()
	{
		using (World w = new World())
		{
			w.Core();
			Button newSlot = w.Make("NewSlotButton").AddComponent<Button>();
			newSlot.gameObject.AddComponent<NewSlotButton>();
			w.Wake();

			// Each click creates and selects a new slot, so currentSlot steps 1, 2, 3.
			for (int i = 1; i <= 3; i++)
			{
				newSlot.onClick.Invoke();
				Assert.Equal(i, w.game.currentSlot);
			}

			Assert.True(File.Exists(w.dataPath + "/gameslots.mg"));
			// A fresh GameSlots reads the saved file checked above, so visible numbers 1, 2, 3
			// prove all three slots were written.
			Assert.Equal(new[] { 1, 2, 3 }, new GameSlots().GetSlots().ConvertAll(s => s.visibleSlotNumber).ToArray());
		}
	}

	[Fact]
	public void ListAndChooseASlot()
	{
		using (World w = new World())
		{
			FarmVehicle data = World.VehicleData<FarmCar>("Truck", 50);
			w.Core();
			Vehicle truck = w.Tractor(data, Vector3.zero);
			w.Wake();
			// The first slot is created but not selected; the second becomes current, so it is
			// index 1 in the list and its state is saved under 2.
			w.game.gameSlots.CreateSlot();
			w.game.SetSlot(w.game.gameSlots.CreateSlot());
			w.game.gameSlots.GetSlots()[1].coins = 1234;
			w.game.gameSlots.SaveSlots();
			w.game.delayedSell.Add(World.Product("Corn"), 5, 50f, 30f);
			truck.transform.position = new Vector3(7, 0, 9);
			truck.currentFuel = 42;
			VehiclesManager.GetInstance().Save(2);

			// After the restart the truck is rebuilt at the origin, so its position and fuel can
			// only match once slot 2 is chosen and loaded.
			w.Restart();
			w.Core();
			truck = w.Tractor(data, Vector3.zero);
			UIMenu menu = Menu(w);
			w.Wake();
			Host.Frame();

			Assert.Equal(2, menu.content.childCount);
			Assert.Equal("2", Button(menu, 1).number.text);
			Assert.Equal("1234", Button(menu, 1).text.text);
			Button(menu, 1).GetComponent<Button>().onClick.Invoke();
			Assert.Equal(2, w.game.currentSlot);
			Assert.Single(w.game.delayedSell.products);
			Assert.Equal(new Vector3(7, 0, 9), truck.transform.position);
			Assert.Equal(42, truck.currentFuel);
		}
	}

	[Fact]
	public void DeleteASlot()
	{
		using (World w = new World())
		{
			w.Core();
			UIMenu menu = Menu(w);
			w.Wake();
			w.game.gameSlots.CreateSlot();
			w.game.gameSlots.CreateSlot();
			// Refresh rebuilds the list after the slots are created, since the menu woke with
			// none.
			menu.Refresh();
			Host.Frame();

			// The remove button opens the popup, and DeleteSlot removes the first slot, which
			// leaves one button showing "2".
			Button(menu, 0).removeButton.onClick.Invoke();
			Assert.True(UIDeleteSlot.GetInstance().popup.activeSelf);
			UIDeleteSlot.GetInstance().DeleteSlot();
			Host.Frame();

			Assert.Equal(1, menu.content.childCount);
			Assert.Equal("2", Button(menu, 0).number.text);
			Assert.False(UIDeleteSlot.GetInstance().popup.activeSelf);
			// The surviving slot keeps slotNumber 2, while the freed visible number 1 goes to the
			// next slot created.
			Assert.Equal(2, new GameSlots().GetSlots()[0].slotNumber);
			Assert.Equal(1, w.game.gameSlots.CreateSlot().visibleSlotNumber);
		}
	}

	[Fact]
	public void SlotNumbersGrowAndOnlyVisibleNumbersAreReused()
	{
		using (World w = new World())
		{
			GameSlots slots = new GameSlots();
			GameSlots.GameSlot first = slots.CreateSlot();
			slots.CreateSlot();
			slots.CreateSlot();
			slots.RemoveSlot(first);

			// The removed slot's internal number is not reused: after 1, 2 and 3 the new slot gets
			// 4, but it takes the freed visible number 1.
			GameSlots.GameSlot again = slots.CreateSlot();
			Assert.Equal(1, again.visibleSlotNumber);
			Assert.Equal(4, again.slotNumber);
			Assert.Equal(3, slots.CreateSlot().visibleSlotNumber);
		}
	}
}
