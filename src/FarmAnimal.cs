/*
 * Farm animal product whose Refresh catches up on the production periods missed since the
 * next-update time saved in PlayerPrefs for the save slot. It draws feed from its consume
 * buildings and turns the fed periods into products in its produce buildings. It then reschedules
 * the next update. The number of animals is this product's own stock in its building.
 */
using UnityEngine;

public class FarmAnimal : FarmProduct {
	
	public FarmProductConsume[] consume;
	public FarmProductProduce[] produce;

	public FarmBuilding building;

	public FarmProductData[] products;

	public FarmBuildingUpgrade upgrade;

	public int refreshTime;

	/// <summary>
	/// Set from refreshTime on Awake and whenever MGPaymentSystem reports a coin change; used as
	/// the length of a period in seconds.
	/// </summary>
	private int totalRefreshTime;

	public float lastValue;

	void Awake()
	{
		CheckUpgrades();
	}
	
	void OnEnable()
	{
		MGPaymentSystem.OnCoinChange+=CheckUpgrades;
	}
	
	void OnDisable()
	{
		MGPaymentSystem.OnCoinChange-=CheckUpgrades;
	}

	public FarmProductProduce GetProductProduce(FarmProduct prod)
	{
		foreach(FarmProductProduce p in produce)
		{
			if(p.product==prod)
			{
				return p;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the highest multiplier among consume entries whose stock is above zero, and never
	/// less than 1; for example, stocked feeds at 1.5 and 0.8 give 1.5.
	/// </summary>
	public float GetCurrentMultiplier()
	{
		float maxMulti=1;
		foreach(FarmProductConsume consumeObj in consume)
		{
			BuildingProduct consumeProduct=consumeObj.building.GetProduct(consumeObj.product);
			if(consumeProduct.amount>0)
			{
				if(consumeObj.multiplayer>maxMulti)
				{
					maxMulti=consumeObj.multiplayer;
				}
			}
		}
		return maxMulti;
	}

	private void CheckUpgrades()
	{
		totalRefreshTime=refreshTime;
	}

	public void Refresh()
	{
		if(productName!=string.Empty)
		{
			BuildingProduct amountTotal;
			
			amountTotal=building.GetProduct(this);
			
			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			int cur_time = System.Convert.ToInt32((System.DateTime.UtcNow - epochStart).TotalSeconds);
			
			// The first call only schedules the next update one period ahead and produces nothing.
			if(!PlayerPrefs.HasKey("building_"+productName+"_"+GameController.getInstance().currentSlot+"_next_update"))
			{
				PlayerPrefs.SetInt("building_"+productName+"_"+GameController.getInstance().currentSlot+"_next_update",cur_time+totalRefreshTime);
			}
			else
			{
				int saved_time = PlayerPrefs.GetInt("building_"+productName+"_"+GameController.getInstance().currentSlot+"_next_update");
			
				if(saved_time<=cur_time)
				{
					// Whole elapsed periods plus one for the period that is due: saved 1000, now
					// 1250, period 100 gives 2 + 1 = 3. A period of 0 makes this division throw.
					int iterations=System.Convert.ToInt32((cur_time-saved_time)/totalRefreshTime)+1;
					
					//Refresh
					int sourceIterations=iterations;
					int sourceFilled=0;
					int usedSource=0;
					int usedUnits=0;
					float multiplierSum=0;
					
					if(consume.Length>0)
					{
						foreach(FarmProductConsume consumeObj in consume)
						{
							BuildingProduct consumeProduct=consumeObj.building.GetProduct(consumeObj.product);
							sourceFilled+=consumeProduct.amount;
							// Need is periods × animals × units; when a feed cannot cover it, only
							// the periods it can cover are counted and the feed is emptied.
							if(sourceIterations*amountTotal.amount*consumeObj.units>consumeProduct.amount)
							{
								MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.NO_FOOD,null,null);

								// Integer division runs before rounding: 7 feed, 2 units and 3
								// animals give 7 / 6 = 1 period.
								int usedInNewUnit=Mathf.RoundToInt(consumeProduct.amount/(consumeObj.units*amountTotal.amount));
								usedUnits+=usedInNewUnit*amountTotal.amount*consumeObj.units;
								usedSource+=usedInNewUnit;
								consumeProduct.amount=0;
								sourceIterations-=usedInNewUnit;
								multiplierSum+=usedInNewUnit*amountTotal.amount*consumeObj.units*consumeObj.multiplayer;
								if(usedSource>=iterations)
								{
									usedSource=iterations;
									break;
								}
							}
							else
							{
								// This feed covers all remaining periods, so it is charged, every
								// period counts as fed, and later feeds are left untouched.
								usedUnits+=sourceIterations*amountTotal.amount*consumeObj.units;
								consumeProduct.amount-=sourceIterations*amountTotal.amount*consumeObj.units;
								if(consumeProduct.amount<0)
								{
									consumeProduct.amount=0;
								}
								multiplierSum+=sourceIterations*amountTotal.amount*consumeObj.units*consumeObj.multiplayer;
								usedSource=iterations;
								break;
							}
						}
						
						if(usedSource>0 && usedUnits>0)
						{
							// Average multiplier weighted by units eaten: 6 units at 2 and 6 at 1
							// give 18 / 12 = 1.5. If nothing was eaten, the multiplier is 0.
							multiplierSum=multiplierSum/usedUnits;
						}
						else
						{
							multiplierSum=0;
						}
					}
					else
					{
						// Animals that eat nothing produce for every elapsed period at multiplier
						// 1.
						usedSource=iterations;
						multiplierSum=1;
					}
					
		
					
					float tmpMultiSum=0;
					foreach(FarmProductProduce tmpProd in produce)
					{
						tmpMultiSum=multiplierSum;
						// Only products marked isModified take the feed multiplier; all others use
						// 1.
						if(!tmpProd.isModified)
						{
							tmpMultiSum=1;
						}
						BuildingProduct produceProduct=tmpProd.building.GetProduct(tmpProd.product);
						// Compares the weight to be produced with the free space; if it does not
						// fit, only what fits by weight is added and a SPACE_FULL notification is
						// sent.
						if(tmpProd.units*usedSource*amountTotal.amount*tmpProd.product.weight*tmpMultiSum>tmpProd.building.GetAvaiableCapacity())
						{
							produceProduct.amount+=Mathf.RoundToInt(tmpProd.building.GetAvaiableCapacity()/tmpProd.product.weight);
							MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.SPACE_FULL,tmpProd.building,tmpProd.product);
						}
						else
						{
							produceProduct.amount+=Mathf.RoundToInt(usedSource*amountTotal.amount*tmpProd.units*tmpMultiSum);
						}
					}
					
					// The next update is set one period from now, not from the saved time.
					PlayerPrefs.SetInt("building_"+productName+"_"+GameController.getInstance().currentSlot+"_next_update",cur_time+totalRefreshTime);
				}
			}
		}
		else
		{
			throw (new System.Exception("Undefined building name"));
		}
	}

	[System.Serializable]
	public class FarmProductConsume
	{
		public FarmProduct product;
		public int units=1;
		public float multiplayer = 1f;
		public FarmBuilding building;
	}

	[System.Serializable]
	public class FarmProductProduce
	{
		public FarmProduct product;
		public int units=1;
		public bool isModified;
		public FarmBuilding building;
	}

	[System.Serializable]
	public class FarmProductData
	{
		public FarmProduct consume;
		public FarmProduct produce;
		public FarmBuilding produceBuilding;
		public int consumeUnits;
		public int produceUnits;
	}
}
