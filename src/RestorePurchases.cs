/*
 * Hides its object on Awake. OnClick asks the payment system to restore payments, passing its own
 * object.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour {



	// Use this for initialization
	void Awake () {

		gameObject.SetActive(false);

	}
	
	void OnClick()
	{
		MGPaymentSystem.getInstance().restorePayments(gameObject);
	}
	
	void restoreTransactionsFailed()
	{
	}
}
