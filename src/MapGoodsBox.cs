/*
 * Offers a vehicle's goods for sale at a market with a distance level. Each enable prices every
 * good by distance, with a random discount of 1–3%, and sets a wait time. SellGoods removes the
 * whole carried amount of each listed product. It pays coins at once when the wait is zero;
 * otherwise it queues a delayed sale.
 */
using UnityEngine;
using UnityEngine.UI;


public class MapGoodsBox : MonoBehaviour {

	[System.Serializable]
	public class MapGoods
	{
		public Text price;
		public int priceInt;
		public FarmProduct product;
	}

	public int distanceLevel;
	public MapGoodsBox.MapGoods[] goods;
	public Text time;
	private int waitTime;

	private int wheatPriceInt;
	private int cornPriceInt;
	private int rapePriceInt;

	void OnEnable()
	{
		foreach (MapGoodsBox.MapGoods item in goods) {
			// Price = ceil(sellCoinPrice × (level/10 + 1 − r)). For example, 100 at level 2 with r
			// 0.02 gives about 118. A new price is rolled on every enable.
			item.priceInt = Mathf.CeilToInt((item.product.sellCoinPrice) * ((((float)distanceLevel) / 10) + 1 - Random.Range (0.01f, 0.03f)));
			item.price.text = item.priceInt.ToString ();
		}

		if (distanceLevel == 0) {
			time.text = "Instant";
			waitTime=0;
		} else {
			// Level 2 gives 150, and the label reads "2h 30min".
			waitTime=distanceLevel*60+30;
			time.text = distanceLevel.ToString () + "h 30min";
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SellGoods()
	{
		if (Player.GetInstance ().currentVehicle != null) {
			if(waitTime==0)
			{
				foreach (MapGoodsBox.MapGoods item in goods) {
					CargoProduct productToSell=Player.GetInstance().currentVehicle.GetCargo(item.product);
					if(productToSell!=null)
					{


						int productAmount=productToSell.amount;
						Player.GetInstance().currentVehicle.RemoveCargo(item.product,productAmount);

						// Integer division drops remainders. For example, price 118, amount 25 and
						// unit_pack 10 pay 2950/10 = 295.
						MGPaymentSystem.getInstance().addCoins(item.priceInt*productAmount/item.product.unit_pack);
					}
				}	
			}
			else
			{
				foreach (MapGoodsBox.MapGoods item in goods) {
					CargoProduct productToSell=Player.GetInstance().currentVehicle.GetCargo(item.product);
					if(productToSell!=null)
					{
						int productAmount=productToSell.amount;
						Player.GetInstance().currentVehicle.RemoveCargo(item.product,productAmount);

						GameController.getInstance().delayedSell.Add(item.product,productAmount,item.priceInt*productAmount/item.product.unit_pack,waitTime);
					}
				}	
			}
		
		}
	}


}
