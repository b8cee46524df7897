/*
 * A sell point listing products with moving prices; FarmEconomy updates those prices and the sell
 * price methods halve them.
 */
using System;
using UnityEngine;

public class FarmSellPoint : ScriptableObject
{
    public FarmSellPointProduct[] sellProducts;

    public FarmSellPointProduct GetSellProduct(FarmProduct product)
    {
        foreach (FarmSellPointProduct p in sellProducts)
        {
            if (p.product == product)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes half the current price rounded up, scaled by a matching price event; 315 gives
    /// ceil(157.5) = 158. A product not listed here falls back to half its base coin price, rounded
    /// up.
    /// </summary>
    public int GetPrice(FarmProduct product)
    {
        foreach (FarmSellPointProduct p in sellProducts)
        {
            if (p.product == product)
            {
                if (GameController.getInstance() != null)
                {
                    if (GameController.getInstance().currentEvent != null)
                    {
                        if (GameController.getInstance().currentEvent.GetType().ToString() == "FarmPriceEvent")
                        {
                            FarmPriceEvent farmPriceEvent = (FarmPriceEvent)GameController.getInstance().currentEvent;
                            if (farmPriceEvent.product == product)
                            {
                                Debug.Log("FARM EVENT " + farmPriceEvent.product.productName);
                                return Mathf.CeilToInt((p.currentPrice / 2) * farmPriceEvent.priceMulti);
                            }
                        }
                    }
                }

                return Mathf.CeilToInt(p.currentPrice / 2);
            }
        }
        return Mathf.CeilToInt(product.coinPrice / 2f);
    }

    [Serializable]
    public class FarmSellPointProduct
    {
        public FarmProduct product;
        public float currentPrice;
        public float lastPrice;
        /// <summary>
        /// Rounds instead of ceiling, so it can differ from GetPrice by one: 313 / 2 = 156.5 gives
        /// RoundToInt 156 against ceil 157.
        /// </summary>
        public int GetSellPrice()
        {
            return Mathf.RoundToInt(currentPrice / 2);
        }
    }
}
