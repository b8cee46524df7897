/*
 * Hides the field's marker object once the field is unlocked and rechecks on every field change
 * event. When the player enters on foot, it stops virtual stick input and opens the field popup;
 * leaving hides it.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

public class FieldActivator : MonoBehaviour
{
    public FarmField field;
    public void OnEnable()
    {
        EventsManager.OnFieldChangeAction += Refresh;
    }

    public void OnDisable()
    {
        EventsManager.OnFieldChangeAction -= Refresh;
    }

    /// <summary>
    /// The argument is ignored and the component's own field is checked. Deactivating the object
    /// runs OnDisable, which removes this handler.
    /// </summary>
    public void Refresh(FarmField f)
    {
        if (field.IsUnlocked)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
    public void Awake()
    {
        Refresh(field);
    }

    #region coin trigger
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            if (Player.GetInstance().activeVehicle == null)
            {
                // Each axis is checked first because VirtualAxisReference returns null for an
                // unregistered axis; zeroing them makes held stick input read as zero while the
                // popup is open.
                if (CrossPlatformInputManager.VirtualAxisReference("Vertical") != null)
                {
                    CrossPlatformInputManager.VirtualAxisReference("Vertical").Update(0);
                }
                if (CrossPlatformInputManager.VirtualAxisReference("Horizontal") != null)
                {
                    CrossPlatformInputManager.VirtualAxisReference("Horizontal").Update(0);
                }
                if (CrossPlatformInputManager.VirtualAxisReference("Mouse X") != null)
                {
                    CrossPlatformInputManager.VirtualAxisReference("Mouse X").Update(0);
                }
                if (CrossPlatformInputManager.VirtualAxisReference("Mouse Y") != null)
                {
                    CrossPlatformInputManager.VirtualAxisReference("Mouse Y").Update(0);
                }

                EventsManager.GetInstance().ShowFieldPopup(field);
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            EventsManager.GetInstance().HideFieldPopup();
        }
    }
    #endregion
}
