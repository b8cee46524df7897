/*
 * Cow shed whose capacity comes from its CowShedBuildingUpgrade entries. Totals, per-animal limits
 * and free space are worked out from upgrade values and stored BuildingProduct amounts, and fill
 * reports how full it is as a percentage.
 */
using UnityEngine;

public class CowShedBuilding : FarmBuilding
{
	public CowShedBuildingUpgrade defaultUpgrade;

	/// <summary>
	/// Picks the ANIMAL-type upgrade with the highest rank above 0, keeping the first one on ties,
	/// and falls back to defaultUpgrade when none qualifies.
	/// </summary>
	public CowShedBuildingUpgrade GetAnimalUpgrade()
	{
		int upgradeRank=0;

		CowShedBuildingUpgrade returnUpgrade=null;

		foreach(CowShedBuildingUpgrade u in upgrades)
		{
			if(u.upgradeType==FarmBuildingUpgrade.FarmBuildingUpgradeTypes.ANIMAL && u.rank>upgradeRank)
			{
				returnUpgrade=u;
				upgradeRank=u.rank;
			}
		}

		if(returnUpgrade==null)
		{
			return defaultUpgrade;
		}

		return returnUpgrade;
	}

	public bool HasCapacity(FarmAnimal animal)
	{
		// The animal upgrade only gates the check; the result is true only if some upgrade for
		// this animal has a positive value.
		CowShedBuildingUpgrade animalUpgrade = GetAnimalUpgrade();
		if(animalUpgrade!=null)
		{
			foreach(CowShedBuildingUpgrade u in upgrades)
			{
				if(u.animalType==animal && u.GetValue()>0)
				{
					return true;
				}
			}
		}

		return false;
	}

	public int GetMaxCapacity(FarmAnimal animal)
	{
		int capacity=0;
		foreach(CowShedBuildingUpgrade u in upgrades)
		{
			if(u.animalType==animal)
			{
				capacity+=(int)u.GetValue();
			}
		}
		return capacity;
	}

	public int GetMaxCapacity()
	{
		int capacity=0;
		foreach(CowShedBuildingUpgrade u in upgrades)
		{
			capacity+=(int)u.GetValue();
		}
		return capacity;
	}

	public int GetCurrentCapacity()
	{
		int capacity=0;
		foreach(BuildingProduct p in buildingProducts)
		{
			capacity+=p.amount;
		}
		return capacity;
	}

	/// <summary>
	/// Unlike GetMaxCapacity(animal), the limit here is the value of the last upgrade matching this
	/// animal with a positive value, not a sum. For example, a limit of 10 with 4 stored gives 6,
	/// and the result goes negative if more are stored than the limit.
	/// </summary>
	public int GetAvaiableCapacity(FarmAnimal animal)
	{
		CowShedBuildingUpgrade animalUpgrade = GetAnimalUpgrade();

		int maxCapacity=0;

		if(animalUpgrade!=null)
		{
			foreach(CowShedBuildingUpgrade u in upgrades)
			{
				if(u.animalType==animal && u.GetValue()>0)
				{
					maxCapacity=(int)u.GetValue();
				}
			}
		}

		int currentCapacity=0;
		foreach(BuildingProduct p in buildingProducts)
		{
			if(p.farmProduct==animal)
			{
				currentCapacity+=p.amount;
			}
		}

		return maxCapacity-currentCapacity;
	}

	/// <summary>
	/// Example: 6 stored out of a total of 20 gives 30.
	/// </summary>
	public override float fill {
		get {
			if(GetMaxCapacity()>0 && GetCurrentCapacity()>0)
			{
				return ((float)GetCurrentCapacity()/GetMaxCapacity())*100;
			}
			return 0;
		}
	}
}
