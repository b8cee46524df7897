/*
 * Slides the menu panel 70 units down to open it and 70 units up to close it, recording the state
 * on UIControl.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	public RectTransform header;
	
	/// <summary>
	/// Calls must alternate; two opens in a row move the panel 140 down.
	/// </summary>
	public void OpenMenu()
	{
		GetComponent<RectTransform>().localPosition = new Vector3 (0, GetComponent<RectTransform> ().localPosition.y - 70,0);
		UIControl.GetInstance().isMenuOpen=true;
	}

	public void CloseMenu()
	{
		EventsManager.GetInstance().ShowBuildingPopup(null);
		GetComponent<RectTransform>().localPosition = new Vector3 (0, GetComponent<RectTransform> ().localPosition.y + 70,0);
		UIControl.GetInstance().isMenuOpen=false;
	}



}
