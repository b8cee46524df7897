using UnityEngine;

/// <summary>
/// Lazily created singleton, not tied to a scene. Coins belong to the current save slot and are
/// saved with the slot list; nothing is bought without the coins for it.
/// </summary>
public class MGPaymentSystem
{
	public delegate void CoinChange();
	public static event CoinChange OnCoinChange;

	private static MGPaymentSystem _instance;

	public static MGPaymentSystem getInstance()
	{
		if(_instance==null)
		{
			_instance=new MGPaymentSystem();
		}
		return _instance;
	}

	/// <summary>
	/// The slot whose number is GameController's currentSlot; null before a slot is chosen.
	/// </summary>
	private GameSlots.GameSlot GetCurrentSlot()
	{
		foreach(GameSlots.GameSlot slot in GameController.getInstance().gameSlots.GetSlots())
		{
			if(slot.slotNumber==GameController.getInstance().currentSlot)
			{
				return slot;
			}
		}
		return null;
	}

	private int getCoins()
	{
		GameSlots.GameSlot slot=GetCurrentSlot();
		if(slot==null)
		{
			return 0;
		}
		return slot.coins;
	}

	public void addCoins(int coins)
	{
		GameSlots.GameSlot slot=GetCurrentSlot();
		if(slot!=null)
		{
			slot.coins+=coins;
			GameController.getInstance().gameSlots.SaveSlots();
			if(OnCoinChange!=null)
			{
				OnCoinChange();
			}
		}
	}

	/// <summary>
	/// Charges coins for each unit when they cover it, then hands over what was bought: an upgrade
	/// gets its next level, a field is unlocked.
	/// </summary>
	public void internalPurchese(Inapp item,int quantity,int coins)
	{
		int price=coins*quantity;
		if(GetCurrentSlot()==null || getCoins()<price)
		{
			return;
		}

		if(item is FarmBuildingUpgrade)
		{
			((FarmBuildingUpgrade)item).AddLevel();
		}
		else if(item is FarmField)
		{
			FarmField field=(FarmField)item;
			field.IsUnlocked=true;
			EventsManager.GetInstance().FieldChange(field);
		}
		// Charged after the item is given, so the coin-change listeners see what was bought.
		addCoins(-price);
	}

	/// <summary>
	/// Charges coinPrice for each unit; the receiver hands over the goods in purchaseSuccessful.
	/// </summary>
	public void buyItem(Inapp item,int quantity,GameObject receiver)
	{
		int price=item.coinPrice*quantity;
		if(GetCurrentSlot()!=null && getCoins()>=price)
		{
			addCoins(-price);
			receiver.SendMessage("purchaseSuccessful",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage("purchaseFailed",SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Only store purchases can be restored, and the billing service is asked which it owns.
	/// </summary>
	public void restorePayments(GameObject receiver)
	{
		if(GoogleIAB.queryPurchases().Length==0)
		{
			receiver.SendMessage("restoreTransactionsFailed",SendMessageOptions.DontRequireReceiver);
		}
	}
}
