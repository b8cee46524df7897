/*
 * A ScriptableObject describing one farm building: its fixed setup (capacities, type, animals,
 * products, vehicles, actions, upgrades) plus its stock as BuildingProduct entries whose amounts
 * are kept in PlayerPrefs. Every capacity query sums weight times amount over those entries,
 * splitting animals from other goods by the runtime type name, and compares the sum with the base
 * capacity or with the strongest capacity upgrade. While enabled, the asset listens for resource
 * refreshes, which refresh stocked animals, and for coin changes, which re-scan upgrades. The
 * upgrade level is stored by building name, and fill turns current and maximum goods capacity into
 * a percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FarmBuilding : ScriptableObject
{
    public string buildingName;
    public string buildingDescription;
    public Sprite buildingIcon;
    public int capacity;
    public int animalCapacity;
    public buildingTypes buildingType;
    public FarmAnimal[] animals;
    public FarmProduct[] sellProducts;
    public FarmVehicle[] vehicles;
    public FarmBuildingActionData[] actions;
    /// <summary>
    /// Backing field for upgradeLevel, rewritten from PlayerPrefs on every read.
    /// </summary>
    int _upgradeLevel;
    /// <summary>
    /// Stock entries for this building; GetProduct() returns the first one, and all capacity
    /// methods iterate over the whole list.
    /// </summary>
    public List<BuildingProduct> buildingProducts = new List<BuildingProduct>();
    [Serializable]
    public class FarmBuildingActionData
    {
        public string actionName;
        public FarmProduct product;
        public FarmBuildingAction action;
    }
    public FarmBuildingUpgrade[] upgrades;
    /// <summary>
    /// Set to true by CheckUpgrades when any unlocked capacity upgrade exists; nothing in this
    /// class sets it back to false. It doubles the animal limit in GetAvaiableAnimalCapacity.
    /// </summary>
    bool _hasCapacityUpgrade;
    public enum buildingTypes
    {
        ANIMAL_DELAER,
        BARN,
        CHICKENCOOP,
        COWSHED,
        DEALER,
        FUEL_CONTAINER,
        FUEL_DEALER,
        GARAGE,
        MILK_CONTAINER,
        SILO,
        STORE_HOUSE,
        MAIN_BUILDING,
        MANURE_CONTAINER,
        WOOL_CONTAINER,
        FOOD_CONTAINER,
        SEED_CONTAINER
    }

    /// <summary>
    /// A ScriptableObject never receives Start, so the flag is first set here and then refreshed
    /// through the coin-change event.
    /// </summary>
    void Awake()
    {
        CheckUpgrades();
    }

    /// <summary>
    /// With a null upgrades array the flag keeps its current value.
    /// </summary>
    void CheckUpgrades()
    {
        if (upgrades != null)
        {
            foreach (FarmBuildingUpgrade upgrade in upgrades)
            {
                if (upgrade.unlocked && upgrade.upgradeType == FarmBuildingUpgrade.FarmBuildingUpgradeTypes.CAPACITY)
                {
                    _hasCapacityUpgrade = true;
                }
            }
        }
    }

    /// <summary>
    /// Picks the capacity upgrade with the largest GetValue. The running maximum starts at 0, so
    /// only an upgrade with a positive value is chosen: values 0, 150 and 120 select the 150 one,
    /// and all zeros give null. A null result makes GetMaxCapacity fall back to the base capacity.
    /// </summary>
    FarmBuildingUpgrade GetCapacityUpgrade()
    {
        FarmBuildingUpgrade returnUpgrade = null;
        int value = 0;
        foreach (FarmBuildingUpgrade upgrade in upgrades)
        {
            if (upgrade.upgradeType == FarmBuildingUpgrade.FarmBuildingUpgradeTypes.CAPACITY)
            {
                float v = upgrade.GetValue();
                if (v > value)
                {
                    value = (int)v;
                    returnUpgrade = upgrade;
                }
            }
        }
        return returnUpgrade;
    }

    /// <summary>
    /// Both handlers are removed again in OnDisable, so the static events stop calling into this
    /// asset once it is disabled.
    /// </summary>
    void OnEnable()
    {
        EventsManager.OnRefreshResources += RefreshResources;
        MGPaymentSystem.OnCoinChange += CheckUpgrades;
    }

    void OnDisable()
    {
        EventsManager.OnRefreshResources -= RefreshResources;
        MGPaymentSystem.OnCoinChange -= CheckUpgrades;
    }

    /// <summary>
    /// Returns null when the building has no stock entries.
    /// </summary>
    public BuildingProduct GetProduct()
    {
        if (buildingProducts.Count > 0)
        {
            return buildingProducts[0];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Matches by FarmProduct reference and returns null when no entry holds that product.
    /// </summary>
    public BuildingProduct GetProduct(FarmProduct product)
    {
        foreach (BuildingProduct p in buildingProducts)
        {
            if (p.farmProduct == product)
            {
                return p;
            }
        }
        return null;
    }

    public bool HasCapacity(FarmAnimal animal)
    {
        return false;
    }

    /// <summary>
    /// An upgrade's value replaces the base capacity rather than adding to it: capacity 100 with an
    /// upgrade value of 150 gives 150.
    /// </summary>
    public int GetMaxCapacity()
    {
        FarmBuildingUpgrade upgrade = GetCapacityUpgrade();
        if (upgrade == null)
        {
            return capacity;
        }
        else
        {
            return (int)upgrade.GetValue();
        }
    }

    /// <summary>
    /// Counts only entries whose product's exact runtime type name is FarmAnimal. With
    /// animalCapacity 10, the capacity flag set and 2 animals of weight 3 the result is 20 - 6 =
    /// 14. The difference is not clamped, so it goes negative when the stored weight passes the
    /// limit.
    /// </summary>
    public int GetAvaiableAnimalCapacity()
    {
        int result = 0;
        foreach (BuildingProduct p in buildingProducts)
        {
            if (p.farmProduct.GetType().Name == "FarmAnimal")
            {
                result += p.farmProduct.weight * p.amount;
            }
        }
        if (_hasCapacityUpgrade)
        {
            return animalCapacity * 2 - result;
        }
        return animalCapacity - result;
    }
    /// <summary>
    /// Sums the goods that are not animals and clamps the result at 0. Capacity 100 with 10 units
    /// of weight 2 leaves 80; with a capacity upgrade worth 150 it leaves 130.
    /// </summary>
    public int GetAvaiableCapacity()
    {
        int result = 0;
        foreach (BuildingProduct p in buildingProducts)
        {
            if (p.farmProduct.GetType().Name != "FarmAnimal")
            {
                result += p.farmProduct.weight * p.amount;
            }
        }
        int avaiable = GetMaxCapacity() - result;
        if (avaiable < 0)
        {
            avaiable = 0;
        }
        return avaiable;
    }

    /// <summary>
    /// Same sum as the animal check above but without the limit; GetCurrentCapacity below is its
    /// counterpart for other goods and feeds fill.
    /// </summary>
    public int GetCurrentAnimalCapacity()
    {
        int result = 0;
        foreach (BuildingProduct p in buildingProducts)
        {
            if (p.farmProduct.GetType().Name == "FarmAnimal")
            {
                result += p.farmProduct.weight * p.amount;
            }
        }
        return result;
    }
    public int GetCurrentCapacity()
    {
        int result = 0;
        foreach (BuildingProduct p in buildingProducts)
        {
            if (p.farmProduct.GetType().Name != "FarmAnimal")
            {
                result += p.farmProduct.weight * p.amount;
            }
        }
        return result;
    }

    /// <summary>
    /// Only animals that have a stock entry with a positive amount are refreshed; an animal with no
    /// entry is skipped.
    /// </summary>
    void RefreshResources()
    {
        foreach (FarmAnimal o in animals)
        {
            BuildingProduct buildingProduct = GetProduct(o);
            if (buildingProduct != null)
            {
                if (buildingProduct.amount > 0)
                {
                    o.Refresh();
                }
            }
        }
    }

    /// <summary>
    /// Keyed by building name only, with no save slot in the key. An empty name reads as 0, while
    /// writing with an empty name throws.
    /// </summary>
    public int upgradeLevel
    {
        get
        {
            if (buildingName != string.Empty)
            {
                if (PlayerPrefs.HasKey("upgrade_level_" + buildingName))
                {
                    _upgradeLevel = PlayerPrefs.GetInt("upgrade_level_" + buildingName);
                }
                else
                {
                    _upgradeLevel = 0;
                }
            }
            else
            {
                _upgradeLevel = 0;
            }
            return _upgradeLevel;
        }
        set
        {
            if (buildingName != string.Empty)
            {
                PlayerPrefs.SetInt("upgrade_level_" + buildingName, value);
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Building name undefined");
            }
        }
    }
    /// <summary>
    /// Current goods load as a percentage of the maximum: 30 of 120 gives 25. A maximum of 0 or
    /// less returns 0, so the division never runs by zero.
    /// </summary>
    public virtual float fill
    {
        get
        {
            if (GetMaxCapacity() > 0)
            {
                if (GetCurrentCapacity() > 0)
                {
                    return ((float)GetCurrentCapacity() / GetMaxCapacity()) * 100f;
                }
            }
            return 0;
        }
    }
}
