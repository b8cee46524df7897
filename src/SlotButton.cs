/*
 * A menu entry for one saved game slot. Clicking it selects the slot, and the remove button opens
 * a delete confirmation for this entry. MakeRemoveAction deletes the slot and this object, then
 * refreshes the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotButton : MonoBehaviour {
    public Text number;
    public Text text;
    public Button removeButton;

    [HideInInspector]
    public GameSlots.GameSlot slot;

	private void OnEnable () {
        // Removing before adding leaves one handler per button across repeated enables.
        GetComponent<Button>().onClick.RemoveListener(MakeAction);
        GetComponent<Button>().onClick.AddListener(MakeAction);

        this.removeButton.onClick.RemoveListener(this.ShowConfirm);
        this.removeButton.onClick.AddListener(this.ShowConfirm);
    }
	
	private void MakeAction () {
        GameController.getInstance().SetSlot(slot);
	}

    public void ShowConfirm() {
        UIDeleteSlot.GetInstance().Show(this);
    }

    public void MakeRemoveAction() {
        GameController.getInstance().gameSlots.RemoveSlot(this.slot);
        Destroy(this.gameObject);
        UIMenu.GetInstance().Refresh();
        UIDeleteSlot.GetInstance().Hide();
    }

    /// <summary>
    /// The slot must be assigned first; this shows its coins and visible number.
    /// </summary>
    public void Refresh() {
        this.text.text = slot.coins.ToString();
        this.number.text = slot.visibleSlotNumber.ToString();
    }
}
