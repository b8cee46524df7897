/*
 * Opens the newspaper when the player enters the trigger on foot. Before that it zeroes any
 * registered virtual movement and look axes, so held input reads as zero while the newspaper
 * shows. Collisions with other objects, or with a player in a vehicle, do nothing.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;

public class NewspaperMarkActivator : MonoBehaviour
{
    public FarmBuilding building;

    #region coin trigger
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // A player who is driving a vehicle gets no newspaper.
            if (Player.GetInstance().activeVehicle == null)
            {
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

                EventsManager.GetInstance().ShowNewspaper();
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            
        }
    }
    #endregion
}
