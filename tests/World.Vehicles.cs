using System.Collections.Generic;
using UnityEngine;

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
}
