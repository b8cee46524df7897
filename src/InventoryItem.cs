/*
 * Draws one cargo row. Callers set farmProduct and farmProductFill, then call RefreshBox.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour {

	public FarmProduct farmProduct;
	public Image icon;
	public Text label;
	public string farmProductFill;


	public void RefreshBox()
	{
		icon.sprite = farmProduct.icon;
		label.text = farmProductFill;
	}
}
