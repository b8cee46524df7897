// Replacement (plain stand-in) for the GoogleIAB billing plug-in: there is no store here, so nothing is ever paid or owned.
using System;

public static class GoogleIAB
{
	// Answers unpaid: buys nothing.
	public static bool purchaseProduct(string sku)
	{
		Console.WriteLine("GoogleIAB: no store, purchase of " + sku + " not made");
		return false;
	}

	// The owned purchases: none.
	public static string[] queryPurchases() { return new string[0]; }
}
