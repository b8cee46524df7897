/*
 * A price event for one product that scales its prices by priceMulti and builds a newspaper line
 * from a random template.
 */
using System;
using UnityEngine;

public class FarmPriceEvent : FarmEvent
{
    public FarmProduct product;
    public string[] upText;
    public string[] downText;
    public float priceMulti = 1;

    public override string GetText()
    {
        string t = string.Empty;
        // A multiplier above 1 picks an up template with percent multi - 1; anything else,
        // including exactly 1, picks a down template with 1 - multi. A multiplier of 1.25 fills
        // the value placeholder with "25".
        float percent = 0;
        if (priceMulti > 1)
        {
            t = upText[UnityEngine.Random.Range(0, upText.Length)];
            percent = priceMulti - 1;
        }
        else
        {
            t = downText[UnityEngine.Random.Range(0, downText.Length)];
            percent = 1 - priceMulti;

        }
        t = t.Replace("<NAME>", product.productName);

        percent = percent * 100;
        t = t.Replace("<VALUE>", percent.ToString());
        return t;
    }
}
