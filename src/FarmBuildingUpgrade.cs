/*
 * A building upgrade sold through the Inapp base that tracks which of its levels are bought.
 * Purchase state lives only in PlayerPrefs keys built from inappKey, the current save slot and a
 * level number, so each query recomputes the level rather than trusting the currentLevel field. In
 * levelled mode the owned level is the highest upgradeLevels entry whose key exists, and the
 * current, next, price and value lookups all index upgradeLevels from that number. In single-step
 * mode the key for level "1" alone decides. Buy starts a store or internal coin purchase, and
 * AddLevel records the next level.
 */
using System;
using UnityEngine;

public class FarmBuildingUpgrade : Inapp
{
    public FarmBuildingUpgradeTypes upgradeType;
    public string upgradeName;
    public string upgradeDescrpition;
    public float value;
    /// <summary>
    /// Overwritten by GetCurrentUpgrade, GetNextUpgrade, HasNextUpgrade and AddLevel with the level
    /// they compute.
    /// </summary>
    public int currentLevel;
    public FarmBuildingUpgradeLevel[] upgradeLevels;
    /// <summary>
    /// When false, the upgrade is one purchase that uses value and the base coinPrice instead of
    /// level entries.
    /// </summary>
    public bool hasLevels = true;

    [Serializable]
    public class FarmBuildingUpgradeLevel
    {
        /// <summary>
        /// The number written into the PlayerPrefs key; index lookups assume the entry at index i
        /// has level i + 1.
        /// </summary>
        public int level = 1;
        public float value;
        public int price;
    }

    public enum FarmBuildingUpgradeTypes
    {
        PRODUCTION,
        CAPACITY,
        ANIMAL,
        AI
    }

    /// <summary>
    /// Returns null when no asset exists at that path or when the asset is not a
    /// FarmBuildingUpgrade.
    /// </summary>
    public static FarmBuildingUpgrade GetUpgrade(string upgradeName)
    {
        return Resources.Load("BuildingUpgrades/" + upgradeName, typeof(FarmBuildingUpgrade)) as FarmBuildingUpgrade;
    }

    /// <summary>
    /// With levels 1 to 3 and keys set for 1 and 2, the current level is 2 and upgradeLevels[1] is
    /// returned. Level 0, or a level beyond the array, returns null, and so does single-step mode.
    /// </summary>
    public FarmBuildingUpgradeLevel GetCurrentUpgrade()
    {
        currentLevel = GetCurrentLevel();
        if (currentLevel == 0)
        {
            return null;
        }
        if (upgradeLevels.Length >= currentLevel)
        {
            return upgradeLevels[currentLevel - 1];
        }
        return null;
    }

    /// <summary>
    /// At level 2 of 3 this returns upgradeLevels[2]; at level 3 it returns null.
    /// </summary>
    public FarmBuildingUpgradeLevel GetNextUpgrade()
    {
        currentLevel = GetCurrentLevel();
        if (upgradeLevels.Length >= currentLevel + 1)
        {
            return upgradeLevels[currentLevel];
        }
        return null;
    }

    /// <summary>
    /// In levelled mode this stays true while an entry remains; in single-step mode it stays true
    /// until the key for "1" exists.
    /// </summary>
    public bool HasNextUpgrade()
    {
        if (hasLevels)
        {
            currentLevel = GetCurrentLevel();
            if (upgradeLevels.Length >= currentLevel + 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey(inappKey + "_" + GameController.getInstance().currentSlot.ToString() + "_" + "1"))
            {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// In levelled mode level must be non-null, because its number builds the key; the default null
    /// fits only single-step mode. Only the key's existence is checked, not its stored value.
    /// </summary>
    public bool IsActive(FarmBuildingUpgradeLevel level = null)
    {
        if (hasLevels)
        {
            if (PlayerPrefs.HasKey(inappKey + "_" + GameController.getInstance().currentSlot.ToString() + "_" + level.level.ToString()))
            {
                return true;
            }
            return false;
        }
        else
        {
            if (PlayerPrefs.HasKey(inappKey + "_" + GameController.getInstance().currentSlot.ToString() + "_" + "1"))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Takes the highest bought level, not a count: keys for 1 and 3 give 3.
    /// </summary>
    public int GetCurrentLevel()
    {
        if (hasLevels)
        {
            int value = 0;
            foreach (FarmBuildingUpgradeLevel level in upgradeLevels)
            {
                if (IsActive(level))
                {
                    if (level.level > value)
                    {
                        value = level.level;
                    }
                }
            }
            return value;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// True once a level, or the single step, has been bought for the current slot.
    /// </summary>
    public bool unlocked
    {
        get
        {
            if (hasLevels)
            {
                return GetCurrentLevel() > 0;
            }
            return IsActive();
        }
    }

    /// <summary>
    /// A maxed levelled upgrade falls back to coinPrice.
    /// </summary>
    public int GetPrice()
    {
        if (!hasLevels)
        {
            return coinPrice;
        }
        FarmBuildingUpgradeLevel level = GetNextUpgrade();
        if (level != null)
        {
            return level.price;
        }
        return coinPrice;
    }

    /// <summary>
    /// Unbought upgrades report 0, which GetCapacityUpgrade in FarmBuilding treats as no upgrade.
    /// </summary>
    public float GetValue()
    {
        if (!hasLevels)
        {
            return IsActive() ? value : 0;
        }
        FarmBuildingUpgradeLevel level = GetCurrentUpgrade();
        if (level != null)
        {
            return level.value;
        }
        return 0;
    }

    /// <summary>
    /// Writes 1 under the key of the next entry's level; at level 1 that is upgradeLevels[1].level.
    /// At the last level nothing is written.
    /// </summary>
    public void AddLevel()
    {
        if (!hasLevels)
        {
            PlayerPrefs.SetInt(inappKey + "_" + GameController.getInstance().currentSlot.ToString() + "_" + "1", 1);
        }
        else
        {
            currentLevel = GetCurrentLevel();
            int newLevel = currentLevel + 1;
            if (upgradeLevels.Length >= newLevel)
            {
                FarmBuildingUpgradeLevel level = upgradeLevels[newLevel - 1];
                PlayerPrefs.SetInt(inappKey + "_" + GameController.getInstance().currentSlot.ToString() + "_" + level.level.ToString(), 1);
                currentLevel = newLevel;
            }
        }
    }

    /// <summary>
    /// Store purchases go by inappKey. Internal purchases use overrideCoins in single-step mode but
    /// the next level's price in levelled mode, and a maxed upgrade starts no purchase. No level is
    /// recorded here.
    /// </summary>
    public override void Buy(int quantity, int overrideCoins)
    {
        if (inappType == Type.GOOGLE)
        {
            GoogleIAB.purchaseProduct(inappKey);
        }
        else
        {
            if (!hasLevels)
            {
                MGPaymentSystem.getInstance().internalPurchese(this, quantity, overrideCoins);
            }
            else
            {
                FarmBuildingUpgradeLevel level = GetNextUpgrade();
                if (level != null)
                {
                    MGPaymentSystem.getInstance().internalPurchese(this, quantity, level.price);
                }
            }
        }
    }
}
