/*
 * A purchasable field whose unlock state is stored in PlayerPrefs per field index and save slot.
 */
using UnityEngine;

public class FarmField : Inapp
{
    public int index = 1;
    public bool IsUnlocked
    {
        get
        {
            // Only the key's existence is tested, so any write through the setter makes the field
            // read as unlocked for that slot.
            if (PlayerPrefs.HasKey("Field_" + index.ToString() + "_" + GameController.getInstance().currentSlot))
            {
                return true;
            }
            return false;
        }
        set
        {
            isUnlocked = value;
            PlayerPrefs.SetInt("Field_" + index.ToString() + "_" + GameController.getInstance().currentSlot, 1);
        }
    }
}
