/*
 * Delete confirmation popup. Show remembers a SlotButton and opens the popup, DeleteSlot runs that
 * button's removal, and Hide closes it.
 */
using UnityEngine;

/// <summary>
/// used for delete notification
/// </summary>
public class UIDeleteSlot : MonoBehaviour 
{

	public GameObject popup;
	private SlotButton currentSlotButtton;

	private static UIDeleteSlot _instance=null;

	public static UIDeleteSlot GetInstance()
	{
		if (_instance == null) {
			// Found by the object name "DeleteSlot" and cached. GameObject.Find skips inactive
			// objects, so that object must be active on the first call.
			_instance= GameObject.Find ("DeleteSlot").GetComponent<UIDeleteSlot>();
		}
		return _instance;
	}

	public void Show(SlotButton slot)
	{
		currentSlotButtton = slot;
		popup.SetActive (true);
	}

	public void DeleteSlot()
	{
		// Show must run first; before that, currentSlotButtton is null.
		currentSlotButtton.MakeRemoveAction ();
	}

	public void Hide()
	{
		popup.SetActive (false);
	}


}
