/*
 * A menu button that creates a new game slot and makes it current; clearing listeners on enable
 * keeps a single click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewSlotButton : MonoBehaviour {

	private void OnEnable () {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(() => {
            MakeAction();
        });
    }
	
	private void MakeAction () {
        GameController.getInstance().SetSlot(GameController.getInstance().gameSlots.CreateSlot());
	}
}
