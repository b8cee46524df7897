/*
 * Keeps a per-save-slot list of pending sales, each with a price and a due Unix time in seconds,
 * stored as XML in the persistent data folder. Add appends a sale and saves. Save, or a Load that
 * finds a file, starts the Check coroutine once. Check pays out due sales through MGPaymentSystem
 * and saves again whenever any were paid.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class DelayedSell : MonoBehaviour {

    public List<DelayedProduct> products = new List<DelayedProduct>();
    /// <summary>
    /// Stops a second Check coroutine from starting.
    /// </summary>
    private bool isCheckStarted =false;

    public void Load()
    {
        // Load failures are only logged, which leaves the previous list in place; a missing file
        // resets the list without starting Check.
        if(File.Exists(Application.persistentDataPath +"/delayed_"+GameController.getInstance().currentSlot.ToString()+".mg"))
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<DelayedProduct>));
                using (FileStream file = File.Open(Application.persistentDataPath +"/delayed_"+GameController.getInstance().currentSlot.ToString()+".mg", FileMode.Open))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    products=(List<DelayedProduct>) serializer.Deserialize(XmlReader.Create(file, settings));

                    if(!isCheckStarted)
                    {
                        isCheckStarted=true;
                        StartCoroutine("Check");
                    }
                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        else
        {
            products=new List<DelayedProduct>();
        }
    }

    public IEnumerator Check()
    {
        while(true)
        {
            // The first pass runs 5 seconds after start, then every 65 seconds (60 plus 5).
            yield return new WaitForSeconds(5);

            DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;

            List<DelayedProduct> tmpProducts=new List<DelayedProduct>();

            foreach(DelayedProduct dProduct in products)
            {
                if(dProduct.time<=timestamp)
                {
                    // Rounds upward: a price of 12.2 pays 13 coins.
                    MGPaymentSystem.getInstance().addCoins(Mathf.CeilToInt(dProduct.price));
                    tmpProducts.Add(dProduct);
                }
            }

            if(tmpProducts.Count>0)
            {
                // Paid entries are removed after the scan because the list cannot change while the
                // foreach runs over it.
                foreach(DelayedProduct dProduct in tmpProducts)
                {
                    products.Remove(dProduct);
                }

                Save();
            }

            yield return new WaitForSeconds(60);
        }
    }

    public void Save()
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<DelayedProduct>));
            // File.Create overwrites the slot's file with the whole current list.
            using (FileStream file = File.Create(Application.persistentDataPath + "/delayed_"+GameController.getInstance().currentSlot.ToString()+".mg"))
            {
                serializer.Serialize(file, products);
            }

            if(!isCheckStarted)
            {
                isCheckStarted=true;
                StartCoroutine("Check");
            }
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public void Add(FarmProduct product,int amount,float price,float time)
    {
        DateTime epochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		double timestamp = (DateTime.UtcNow - epochStart).TotalSeconds;
        // time is in minutes: 2.5 schedules the payout 150 seconds from now.
        timestamp+=(time*60d);

        DelayedProduct tmpDP=new DelayedProduct();
        tmpDP.amount=amount;
        tmpDP.price=price;
        tmpDP.time=timestamp;

        products.Add(tmpDP);
        Save();
    }

	/// <summary>
	/// time holds the due moment in seconds since 1970 UTC, as compared in Check.
	/// </summary>
	[System.Serializable]
	public class DelayedProduct
	{
		public int amount;
		public float price;
		public double time;
	}
}
