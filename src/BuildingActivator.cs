/*
 * Trigger volume that, when a Player-tagged collider enters while the player has no active
 * vehicle, zeroes the four virtual movement and look axes and has EventsManager show the linked
 * building's button. Any Player exit hides that button, even while a vehicle is active.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BuildingActivator : MonoBehaviour {

	public FarmBuilding building;

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag=="Player" && Player.GetInstance().activeVehicle==null)
		{
			// Axes that are not registered come back as null and are skipped.
			if(CrossPlatformInputManager.VirtualAxisReference("Vertical")!=null)
			{
				CrossPlatformInputManager.VirtualAxisReference("Vertical").Update(0f);
			}
			if(CrossPlatformInputManager.VirtualAxisReference("Horizontal")!=null)
			{
				CrossPlatformInputManager.VirtualAxisReference("Horizontal").Update(0f);
			}
			
			if(CrossPlatformInputManager.VirtualAxisReference("Mouse X")!=null)
			{
				CrossPlatformInputManager.VirtualAxisReference("Mouse X").Update(0f);
			}
			
			if(CrossPlatformInputManager.VirtualAxisReference("Mouse Y")!=null)
			{
				CrossPlatformInputManager.VirtualAxisReference("Mouse Y").Update(0f);
			}
			EventsManager.GetInstance().ShowBuildingButton(building,false);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag=="Player")
		{
			EventsManager.GetInstance().HideBuildingButton(building);
		}
	}
}
