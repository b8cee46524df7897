/*
 * Map screen listing buildings as accordion items. While it is enabled, the active vehicle is
 * paused; it resumes on disable. Enabling collapses every item, refills it from its building and
 * places the player marker from the world position. ShowItem expands the chosen item, collapses
 * the others and animates the chosen item's map point.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAccordion : MonoBehaviour {

	public GameObject playerPoint;

	public MapAccordionItem[] items;
	/// <summary>
	/// Colour channels are 0–255 values scaled into Unity's 0–1 range.
	/// </summary>
	public Color activeBgColor = new Color(35/255f,35/255f,35/255f);
	public Color activeTextColor = new Color(1f,1f,1f);

	public Color inactiveBgColor = new Color(180/255f,181/255f,182/255f);
	public Color inactiveTextColor = new Color(1f,1f,1f);

	private LTDescr tweenColor;
	private LTDescr tweenScale;

	void OnEnable()
	{
		if (Player.GetInstance ().GetActiveVehicle () != null) {
			Player.GetInstance ().GetActiveVehicle ().PauseVehicle();
		}

		foreach (MapAccordionItem item in items) {
			item.GetComponent<LayoutElement>().preferredHeight=80;
			item.header.GetComponent<Image>().color=inactiveBgColor;
			item.headerText.color=inactiveTextColor;
			item.isActive=false;
			item.Show();
		}

		if (Player.GetInstance () != null) {
			Vector3 playerPosition = Player.GetInstance ().GetPosition ();
			Vector3 rotation = Player.GetInstance ().GetRotation ();
			// Maps world x/z onto the map panel with scale 2.15 and a fixed offset. For example,
			// world (100, 50) becomes (-730+215, -640+107.5) = (-515, -532.5).
			playerPoint.GetComponent<RectTransform>().localPosition = new Vector3 (-730 + playerPosition.x * 2.15f, -640 + playerPosition.z * 2.15f, 0);
			// Rotating about -Z turns the marker clockwise as the player's yaw grows, matching a
			// top-down view.
			playerPoint.GetComponent<RectTransform>().localRotation = Quaternion.AngleAxis (rotation.y, new Vector3 (0, 0, -1));

		}
	}

	void OnDisable()
	{
		if (Player.GetInstance ().GetActiveVehicle () != null) {
			Player.GetInstance ().GetActiveVehicle ().ResumeVehicle();
		}
	}

	public void ShowItem(MapAccordionItem activeItem)
	{
		// Clicking the item that is already expanded does nothing; it cannot be collapsed this
		// way.
		if (activeItem.isActive == true)
			return;
			
		foreach (MapAccordionItem item in items) {
			item.GetComponent<LayoutElement>().preferredHeight=80;
			item.header.GetComponent<Image>().color=inactiveBgColor;
			item.headerText.color=inactiveTextColor;

			item.isActive=false;
			item.icon.color=inactiveBgColor;
			item.mapPoint.GetComponent<Image>().color=inactiveTextColor;
		}

		float textHeight = activeItem.text.GetComponent<RectTransform> ().sizeDelta.y;

		// The expanded height is the text height plus 120. For example, 200 gives 320, against 80
		// when collapsed.
		activeItem.GetComponent<LayoutElement>().preferredHeight = textHeight + 120;
		activeItem.header.GetComponent<Image> ().color = activeBgColor;
		activeItem.headerText.color = activeTextColor;
		activeItem.isActive = true;
		activeItem.icon.color = activeBgColor;
		tweenColor= LeanTween.color (activeItem.mapPoint.GetComponent<RectTransform> (), Color.red, 1.0f);

		// The map point pulses to 1.5× scale and back, ping-pong, with the repeat count set to 2.
		tweenScale = LeanTween.scale (activeItem.mapPoint,new Vector3(1.5f,1.5f,1.5f), 0.5f).setLoopPingPong().setRepeat(2);

	}

}
