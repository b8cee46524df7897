/*
 * Map marker button that forwards its click to its accordion item, expanding that entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAccordionPoint : MonoBehaviour {


	public MapAccordionItem item;

	void OnEnable()
	{
		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(() => {PointClicked();});
	}

	private void PointClicked()
	{
		item.ItemClicked();
	}

}
