/*
 * Building upgrade bound to an animal type, with a rank used when choosing between animal
 * upgrades.
 */
using UnityEngine;

public class CowShedBuildingUpgrade : FarmBuildingUpgrade {

	public FarmAnimal animalType;

	//For Animal Upgrades
	public int rank=1;

	/// <summary>
	/// Returns the current level's value when the upgrade has levels and a current level exists;
	/// otherwise it returns the base value.
	/// </summary>
	public float GetValue()
	{
		if(!hasLevels)
		{
			return value;
		}

		FarmBuildingUpgradeLevel currentUpgrade=GetCurrentUpgrade();
		if(currentUpgrade!=null)
		{
			return currentUpgrade.value;
		}

		return value;
	}

	[System.Serializable]
	public class AnimalUpgradeSlots
	{
		public FarmAnimal animal;
		public int number;

	}
	
}
