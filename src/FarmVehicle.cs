/*
 * A purchasable vehicle asset: type data, the products it can carry and action lists, plus a
 * per-slot owned quantity and an outside flag, both kept in PlayerPrefs under the vehicle name
 * with spaces removed.
 */
using System;
using UnityEngine;

public class FarmVehicle : Inapp
{
    public string vehicleName;
    public string vehicleDescription;
    public int capacity;
    public int fuel;
    public int _quantity;
    public FarmVehicleTypes vehicleType;
    public FarmVehicleSubtypes vehicleSubtype;
    public FarmVehicleConnectionType[] connectionTypes;
    public string resourcesPath;
    bool _isOutside;
    /// <summary>
    /// FuelBuildingActivator compares these entries with its fuel product by productName.
    /// </summary>
    public FarmProduct[] canPickUp;
    public FarmVehicleAction[] actions;
    public FarmVehicleAction[] uiActions;
    public string photoFileName;
    public FarmProduct[] storeProducts;
    public int aiSize = 1;
    public bool isAIEnabled = true;

    /// <summary>
    /// Convert.ToInt32 rounds halves to even: a coin price of 15 gives 8, while 5 gives 2.
    /// </summary>
    public int sellPrice
    {
        get
        {
            return Convert.ToInt32(coinPrice / 2f);
        }
    }

    public Vehicle GetVehicle()
    {
        return null;
    }

    public enum FarmVehicleTypes
    {
        Tractor,
        TractorAdOn,
        Harvester,
        HarvesterAdOn,
        Other,
    }

	public enum FarmVehicleSubtypes
    {
        NONE,
        Grass,
        Harvesting,
        Seeding,
        Plowing,
        Transport,
        Transport_Crops,
        Transport_Cargo,
        Transport_Animals,
        Transport_Milk,
        Transport_Fuel,
        Transport_Other,
		Tedder,
		Windrower,
        Mower,
		Baler,
		Loder
    }

    /// <summary>
    /// When no key exists, the serialized _quantity is returned unchanged and so serves as the
    /// default. The getter uses vehicleName without a check, but an empty name throws only on
    /// write.
    /// </summary>
    public int quantity
    {
        get
        {
            if (PlayerPrefs.HasKey("vehicle_quantity" + vehicleName.Replace(" ", string.Empty) + "_" + GameController.getInstance().currentSlot))
            {
                _quantity = PlayerPrefs.GetInt("vehicle_quantity" + vehicleName.Replace(" ", string.Empty) + "_" + GameController.getInstance().currentSlot);
            }
            return _quantity;
        }
        set
        {
            if (vehicleName != string.Empty)
            {
                PlayerPrefs.SetInt("vehicle_quantity" + vehicleName.Replace(" ", string.Empty) + "_" + GameController.getInstance().currentSlot, value);
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Vehicle name undefined");
            }
        }
    }

    /// <summary>
    /// The getter returns only the in-memory field; the setter also writes 1 or 0 under a key that
    /// holds no save slot.
    /// </summary>
    public bool isOutside
    {
        get
        {
            return _isOutside;
        }
        set
        {
            _isOutside = value;
            if (vehicleName != string.Empty)
            {
                if (value)
                {
                    PlayerPrefs.SetInt("vehicle_outside" + vehicleName.Replace(" ", string.Empty), 1);
                }
                else
                {
                    PlayerPrefs.SetInt("vehicle_outside" + vehicleName.Replace(" ", string.Empty), 0);
                }
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Vehicle name undefined");
            }
        }
    }
}
