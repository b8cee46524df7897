using UnityEngine;

/// <summary>
/// Main menu's list of save slots; found by the scene object name "UIMenu".
/// </summary>
public class UIMenu : MonoBehaviour {

	/// <summary>
	/// Template copied for each slot; kept outside content.
	/// </summary>
	public SlotButton slotButton;
	public RectTransform content;

	private static UIMenu _instance = null;

	public static UIMenu GetInstance()
	{
		if (_instance == null) {
			_instance = GameObject.Find ("UIMenu").GetComponent<UIMenu> ();
		}
		return _instance;
	}

	void OnEnable()
	{
		Refresh ();
	}

	/// <summary>
	/// Old buttons go at the end of the frame, as Destroy does; one new button per saved slot.
	/// </summary>
	public void Refresh()
	{
		for (int i = content.childCount - 1; i >= 0; i--) {
			Destroy (content.GetChild (i).gameObject);
		}

		foreach (GameSlots.GameSlot slot in GameController.getInstance ().gameSlots.GetSlots ()) {
			SlotButton button = Instantiate (slotButton);
			button.transform.SetParent (content, false);
			button.slot = slot;
			button.gameObject.SetActive (true);
			button.Refresh ();
		}
	}
}
