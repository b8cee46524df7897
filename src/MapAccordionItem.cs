/*
 * One building entry in the map accordion. Show fills its header, description and icon from the
 * building. A click forwards to the object named "MapAccordion", which expands this entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAccordionItem : MonoBehaviour {

	public GameObject header;
	public Text text;
	public Text headerText;
	public GameObject mapPoint;
	public bool isActive;
	public FarmBuilding building;
	public Image icon;

	void OnEnable()
	{
		// Clearing first stops repeated enables from registering the click more than once.
		GetComponent<Button>().onClick.RemoveAllListeners();
		GetComponent<Button>().onClick.AddListener(() => {ItemClicked();});
	}

	public void ItemClicked()
	{
		GameObject.Find("MapAccordion").GetComponent<MapAccordion>().ShowItem(this);
	}

	public void Show()
	{
		headerText.text = building.buildingName;
		text.text = building.buildingDescription;
		icon.sprite = building.buildingIcon;
	}


}
