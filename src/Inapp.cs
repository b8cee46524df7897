using UnityEngine;

/// <summary>
/// Base of everything that can be bought: with coins inside the game, or through the store.
/// </summary>
public class Inapp : ScriptableObject
{
    public enum Type
    {
        COINS,
        GOOGLE
    }

    public int coinPrice;
    public string inappKey;
    public Type inappType;
    public bool isUnlocked;

    /// <summary>
    /// Store items go to Google billing; coin items are charged overrideCoins for each unit.
    /// </summary>
    public virtual void Buy(int quantity, int overrideCoins)
    {
        if (inappType == Type.GOOGLE)
        {
            GoogleIAB.purchaseProduct(inappKey);
        }
        else
        {
            MGPaymentSystem.getInstance().internalPurchese(this, quantity, overrideCoins);
        }
    }
}
