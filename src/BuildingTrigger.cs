/*
 * Base trigger that reacts when a Checkbox collider enters or leaves. On entry it finds the
 * vehicle and matches the checkbox type against acceptedTags. At the end of the frame it calls the
 * subclass's TriggerEnter if any of that vehicle's checkboxes reports ready. The isActive flag
 * allows TriggerEnter only once, until an accepted checkbox exits, which clears the flag and calls
 * TriggerExit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public abstract class BuildingTrigger : MonoBehaviour {

	public List<FarmProduct> productsGet;
	public List<FarmProduct> productsPut;
	public FarmBuilding building;

	public bool checkAngle;
	public bool checkDirection;
	public float minSpeed=-1;

	public TriggerTypes[] acceptedTags;

	public bool isActive=false;

	private List<FarmProduct> currentCargo;
	private List<FarmProduct> currentSellCargo;

	private TriggerTypes _currentTriggerType;

	protected Checkboxes currentCheckboxes;
	private Vehicle currentVehicle;

	public abstract void TriggerEnter(Vehicle currentVehicle);
	public abstract void TriggerExit();

	public enum TriggerTypes
	{
		DEFAULT,
		SILOS,
		SILOS_LOAD,
		HARVESTER
	}

	void OnTriggerEnter(Collider col)
	{
		Checkbox checkBoxClass=col.GetComponent<Checkbox>();
		if(checkBoxClass!=null)
		{
			// The Vehicle is looked for two transform levels above the checkbox; if it is not
			// there, the player's active vehicle is used, and that can also be null.
			currentVehicle=col.transform.parent.transform.parent.GetComponent<Vehicle>();
			if(currentVehicle==null)
			{
				currentVehicle=Player.GetInstance().activeVehicle;
			}

			// An empty acceptedTags accepts every checkbox as DEFAULT; otherwise the first
			// matching tag is used and checkboxes that match none are ignored.
			if(acceptedTags.Length>0)
			{
				foreach(TriggerTypes tag in acceptedTags)
				{
					if(checkBoxClass.triggerType==tag)
					{
						_currentTriggerType=tag;
						StartCoroutine("CheckTrigger");
						break;
					}
				}
			}
			else
			{
				_currentTriggerType=TriggerTypes.DEFAULT;
				StartCoroutine("CheckTrigger");
			}
		}
	}

	IEnumerator CheckTrigger()
	{
		yield return new WaitForEndOfFrame();

		if(currentVehicle)
		{
			foreach(Checkboxes checkbox in currentVehicle.GetCheckboxes())
			{
				if(!isActive && checkbox.isReady(_currentTriggerType))
				{
					TriggerEnter(currentVehicle);
					isActive=true;
					break;
				}
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		Checkbox checkBoxClass=col.GetComponent<Checkbox>();
		if(checkBoxClass!=null)
		{
			if(acceptedTags.Length>0)
			{
				foreach(TriggerTypes tag in acceptedTags)
				{
					if(checkBoxClass.triggerType==tag)
					{
						isActive=false;
						TriggerExit();
						break;
					}
				}
			}
			else
			{
				isActive=false;
				TriggerExit();
			}
		}
	}

	protected List<FarmProduct> ShowUnload()
	{
		return null;
	}
}
