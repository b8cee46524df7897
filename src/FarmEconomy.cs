/*
 * Recomputes sell point prices from each product's base coin price, a random spread and any active
 * price event. The first call seeds each price; later calls move the current price into lastPrice
 * and draw a new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FarmEconomy : MonoBehaviour
{
    public float maxSpread = 0.1f;
    public List<FarmSellPoint> sellPoints = new List<FarmSellPoint>();

    void OnEnable()
    {

    }

    public void SetNewPrices()
    {
        foreach (FarmSellPoint sellPoint in sellPoints)
        {
            foreach (FarmSellPoint.FarmSellPointProduct p in sellPoint.sellProducts)
            {
                // Stays 1 unless the current event is exactly a FarmPriceEvent for this product.
                float multi = 1f;

                if (GameController.getInstance().currentEvent != null && GameController.getInstance().currentEvent.GetType().ToString() == "FarmPriceEvent")
                {
                    FarmPriceEvent farmPriceEvent = (FarmPriceEvent)GameController.getInstance().currentEvent;
                    if (farmPriceEvent.product == p.product)
                    {
                        multi = farmPriceEvent.priceMulti;
                    }
                }

                // A current price of 0 marks an unseeded entry; lastPrice then gets the base price
                // without the event multiplier.
                if (p.currentPrice == 0)
                {
                    p.currentPrice = p.product.coinPrice * multi;
                    p.lastPrice = p.product.coinPrice;
                }
                else
                {
                    p.lastPrice = p.currentPrice;
                    // A spread is drawn from -maxSpread to maxSpread: with coinPrice 200, spread
                    // 0.05 and multiplier 1.5 the price becomes round(210 * 1.5) = 315.
                    float spread = UnityEngine.Random.Range(-maxSpread, maxSpread);
                    p.currentPrice = Mathf.Round((p.product.coinPrice + (p.product.coinPrice * spread)) * multi);
                }
            }
        }
    }

}
