using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SlotTests
{
	[Fact]
	public void Job01_NewGameSlot()
	{
		using (World w = new World())
		{
			w.Core();
			Button newSlot = w.Make("NewSlotButton").AddComponent<Button>();
			newSlot.gameObject.AddComponent<NewSlotButton>();
			w.Wake();

			for (int i = 1; i <= 3; i++)
			{
				newSlot.onClick.Invoke();
				Assert.Equal(i, w.game.currentSlot);
			}

			Assert.True(File.Exists(w.dataPath + "/gameslots.mg"));
			Assert.Equal(new[] { 1, 2, 3 }, new GameSlots().GetSlots().ConvertAll(s => s.visibleSlotNumber).ToArray());
		}
	}
}
