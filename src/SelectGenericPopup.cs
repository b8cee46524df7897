using UnityEngine;
using UnityEngine.UI;

public class SelectGenericPopup : MonoBehaviour {

	public Text header;
	public RectTransform productBox;
	public GameObject content;

	/// <summary>
	/// Old boxes are destroyed, then one ProductDealerBox per product is made, all sharing the
	/// given boxType.
	/// </summary>
	public void GeneratePopup(FarmBuilding building,System.Collections.Generic.List<FarmProduct> products, ProductDealerBox.BoxType boxType)
	{
		header.text = building.buildingName;
		//clear all childs
		int count = content.GetComponent<RectTransform>().childCount;
		// Destroy is deferred to frame end, so old boxes still exist while the new ones are added.
		for (int i = count - 1; i >= 0; i--) {
			Destroy (content.GetComponent<RectTransform> ().GetChild (i).gameObject);
		}

		foreach (FarmProduct product in products) {
			RectTransform pBox = Instantiate (productBox);
			// The copy wakes with the template's settings, so it stays off until it has its own and
			// then subscribes by its own boxType.
			pBox.gameObject.SetActive (false);
			pBox.SetParent (content.GetComponent<RectTransform>());
			// SetParent keeps world scale, so local scale is reset to one.
			pBox.localScale = Vector3.one;
			ProductDealerBox pd = pBox.GetComponent<ProductDealerBox> ();
			pd.product = product;
			pd.boxType=boxType;
			pd.building=building;
			// May be null when the building does not hold the product. Refresh, run by OnEnable,
			// receives it as is.
			pd.buildingProduct=building.GetProduct(product);
			pBox.gameObject.SetActive (true);

		}
	}

}
