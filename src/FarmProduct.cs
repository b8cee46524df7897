/*
 * A product sold through the Inapp base, with its stock and previous stock kept in PlayerPrefs by
 * product name, and a sell price of half its coin price scaled by a matching price event. The same
 * file holds the serialisable save records and stock entries: CargoProduct snapshots an amount
 * with the product's path, and BuildingProduct keeps one building's stock under its own name per
 * save slot. Product amounts, unlike building stock, carry no slot in their key.
 */
using System;
using UnityEngine;

public class FarmProduct : Inapp
{
    public string productName;
    public string productDescription;
    public string path;
    public string unit;
    /// <summary>
    /// Multiplied by stock amounts in FarmBuilding capacity sums.
    /// </summary>
    public int weight;
    public int unit_pack = 1;
    public int production = 1;
    /// <summary>
    /// Shared by amount and lastAmount, so it holds whichever one was read last.
    /// </summary>
    protected int _amount;
    /// <summary>
    /// When true, every read of amount or lastAmount writes 0 back and returns 0.
    /// </summary>
    public bool reset = false;
    /// <summary>
    /// Half the coin price rounded up: 15 gives ceil(7.5) = 8, and with a matching event of 1.2 it
    /// gives ceil(9.0) = 9. Only an event whose runtime type is exactly FarmPriceEvent counts.
    /// </summary>
    public int sellCoinPrice
    {
        get
        {
            if (GameController.getInstance() != null)
            {
                if (GameController.getInstance().currentEvent != null)
                {
                    if (GameController.getInstance().currentEvent.GetType().ToString() == "FarmPriceEvent")
                    {
                        FarmPriceEvent farmPriceEvent = (FarmPriceEvent)GameController.getInstance().currentEvent;
                        if (farmPriceEvent.product == this)
                        {
                            return Mathf.CeilToInt((coinPrice / 2f) * farmPriceEvent.priceMulti);
                        }
                    }
                }
            }
            return Mathf.CeilToInt(coinPrice / 2f);
        }
    }
    public Sprite icon;

    public int consumption;
    public int lastBuyPrice;
    public int buyPrice;

    /// <summary>
    /// Stored under "amount_" plus the product name; an empty name reads as 0, a write with one
    /// throws, and each write is saved at once.
    /// </summary>
    public int amount
    {
        get
        {
            if (productName != string.Empty)
            {
                if (PlayerPrefs.HasKey("amount_" + productName))
                {
                    _amount = PlayerPrefs.GetInt("amount_" + productName);
                    if (reset)
                    {
                        PlayerPrefs.SetInt("amount_" + productName, 0);
                        _amount = 0;
                    }
                }
                else
                {
                    _amount = 0;
                }
            }
            else
            {
                _amount = 0;
            }
            return _amount;
        }
        set
        {
            if (productName != string.Empty)
            {
                PlayerPrefs.SetInt("amount_" + productName, value);
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Resource name undefined");
            }
        }
    }
    /// <summary>
    /// Behaves like amount but uses the "last_amount_" key.
    /// </summary>
    public int lastAmount
    {
        get
        {
            if (productName != string.Empty)
            {
                if (PlayerPrefs.HasKey("last_amount_" + productName))
                {
                    _amount = PlayerPrefs.GetInt("last_amount_" + productName);
                    if (reset)
                    {
                        PlayerPrefs.SetInt("last_amount_" + productName, 0);
                        _amount = 0;
                    }

                }
                else
                {
                    _amount = 0;
                }
            }
            else
            {
                _amount = 0;
            }
            return _amount;
        }
        set
        {
            if (productName != string.Empty)
            {
                PlayerPrefs.SetInt("last_amount_" + productName, value);
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Resource name undefined");
            }
        }
    }
}

[Serializable]
public class CargoProductSave
{
    public int amount;
    public string path = string.Empty;
}

[Serializable]
public class CargoProduct
{
    public int amount;
    public FarmProduct farmProdut;

    /// <summary>
    /// Needs farmProdut to be set, since its path is read here.
    /// </summary>
    public CargoProductSave getSaveData()
    {
        return new CargoProductSave()
        {
            amount = amount,
            path = farmProdut.path
        };
    }
}

[Serializable]
public class BuildingProductSave
{
    public int amount;
}

[Serializable]
public class BuildingProduct
{
    /// <summary>
    /// Backing field rewritten from PlayerPrefs on each read of amount.
    /// </summary>
    protected int _amount;
    public string buildingProductName;
    public FarmProduct farmProduct;
    public bool reset = false;

    /// <summary>
    /// The key combines the current save slot with buildingProductName, so each slot keeps its own
    /// stock; a GameController instance must exist.
    /// </summary>
    public int amount
    {
        get
        {
            if (buildingProductName != string.Empty)
            {
                if (PlayerPrefs.HasKey("buiding_product_amount_" + GameController.getInstance().currentSlot + "_" + buildingProductName))
                {
                    _amount = PlayerPrefs.GetInt("buiding_product_amount_" + GameController.getInstance().currentSlot + "_" + buildingProductName);
                    if (reset)
                    {
                        PlayerPrefs.SetInt("buiding_product_amount_" + GameController.getInstance().currentSlot + "_" + buildingProductName, 0);
                        _amount = 0;
                    }

                }
                else
                {
                    _amount = 0;
                }
            }
            else
            {
                _amount = 0;
            }
            return _amount;
        }
        set
        {
            if (buildingProductName != string.Empty)
            {
                PlayerPrefs.SetInt("buiding_product_amount_" + GameController.getInstance().currentSlot + "_" + buildingProductName, value);
                PlayerPrefs.Save();
            }
            else
            {
                throw new Exception("Resource name undefined");
            }
        }
    }

    /// <summary>
    /// Holds only the stored amount and leaves out the product.
    /// </summary>
    public BuildingProductSave getSaveData()
    {
        return new BuildingProductSave()
        {
            amount = amount
        };
    }
}
