/*
 * Central hub of static C# events for vehicles, tools, buildings, fields, notifications and day
 * and night. Each public method raises one event and does nothing when that event has no
 * subscribers. Listeners attach to the static events directly. Publishers reach the raising
 * methods through GetInstance, which finds the scene object named EventsManager. While running,
 * the component also raises OnRefreshResources every five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventsManager : MonoBehaviour {

	/// <summary>
	/// Each delegate type sets the signature of the static event declared right after it; a
	/// listener must match it to subscribe.
	/// </summary>
	public delegate void VehicleChange();
	/// <summary>
	/// Being static, subscriptions stay registered, apart from any EventsManager instance, until
	/// the listener removes itself.
	/// </summary>
	public static event VehicleChange OnVehicleChange;

	public delegate void ToolStatusChange(FarmEquipment tool);
	public static event ToolStatusChange OnToolStatusChange;

	public delegate void BuildingCapacityFullAction(FarmBuilding building);
	public static event BuildingCapacityFullAction OnBuildingCapacityFullAction;

	public delegate void EnterVehicleAction(FarmVehicle vehicle);
	public static event EnterVehicleAction OnEnterVehicleAction;

	public delegate void ExitVehicleAction(FarmVehicle vehicle);
	public static event ExitVehicleAction OnExitVehicleAction;

	public delegate void ConnectToolAction(FarmVehicle vehicle);
	public static event ConnectToolAction OnConnectToolAction;

	public delegate void DisconnectToolAction(FarmVehicle vehicle);
	public static event DisconnectToolAction OnDisconnectToolAction;

	public delegate void FieldChangeAction(FarmField field);
	public static event FieldChangeAction OnFieldChangeAction;

	public delegate void ShowFieldPopupAction(FarmField field);
	public static event ShowFieldPopupAction OnShowFieldPopupAction;

	public delegate void ShowNotificationPopupAction();
	public static event ShowNotificationPopupAction OnShowNotificationPopupAction;

	public delegate void NotificationCountChange();
	public static event NotificationCountChange OnNotificationCountChange;

	public delegate void HideFieldPopupAction();
	public static event HideFieldPopupAction OnHideFieldPopupAction;

	/// <summary>
	/// isGetPanelGeneric is passed unchanged from ShowBuildingLoadPopup to the subscribers.
	/// </summary>
	public delegate void ShowBuildingLoadPopupAction(FarmBuilding building,List<FarmProduct> products,bool isGetPanelGeneric);
	public static event ShowBuildingLoadPopupAction OnShowBuildingLoadPopupAction;

	public delegate void ShowNewspaperAction();
	public static event ShowNewspaperAction OnShowNewspaperPopup;

	public delegate void BuildingCapacityChange(FarmBuilding building);
	public static event BuildingCapacityChange OnBuildingCapacityChange;

	public delegate void ShowBuildingPopupAction(FarmBuilding building);
	public static event ShowBuildingPopupAction OnShowBuildingPopupAction;

	public delegate void HideBuildingPopupAction();
	public static event HideBuildingPopupAction OnHideBuildingPopupAction;

	/// <summary>
	/// BuildingActivator raises this with isGeneric false when the player on foot reaches a
	/// building.
	/// </summary>
	public delegate void ShowBuildingButtonAction(FarmBuilding building,bool isGeneric);
	public static event ShowBuildingButtonAction OnShowBuildingButtonAction;

	public delegate void HideBuildingButtonAction(FarmBuilding building);
	public static event HideBuildingButtonAction OnHideBuildingButtonAction;


	public delegate void ShowBuildingUnloadAction(FarmBuilding building,List<FarmProduct> products);
	public static event ShowBuildingUnloadAction OnShowBuildingUnloadAction;
	
	public delegate void HideBuildingUnloadAction(FarmBuilding building);
	public static event HideBuildingUnloadAction OnHideBuildingUnloadAction;

	public delegate void VehicleCapacityChange(FarmEquipment vehicle);
	public static event VehicleCapacityChange OnVehicleCapacityChange;

	public delegate void VehicleFuelChange();
	public static event VehicleFuelChange OnVehicleFuelChange;

	public delegate void VehicleEnterField(Vehicle vehicle);
	public static event VehicleEnterField OnVehicleEnterField;

	public delegate void VehicleExitField(Vehicle vehicle);
	public static event VehicleExitField OnVehicleExitField;

	public delegate void NightStart();
	public static event NightStart OnNightStart;

	public delegate void DayStart();
	public static event DayStart OnDayStart;
	
	public delegate void ShowVehicleAction(Vehicle vehicle,VehicleAction currentAction);
	public static event ShowVehicleAction OnShowVehicleAction;
	
	public delegate void HideVehicleAction(VehicleAction currentAction);
	public static event HideVehicleAction OnHideVehicleAction;

	public delegate void RefreshResourcesAction();
	public static event RefreshResourcesAction OnRefreshResources;

	public delegate void AmountChangeAction();
	public static event AmountChangeAction OnAmountChange;

	/// <summary>
	/// Cached by GetInstance; stays null until a scene object named EventsManager is found.
	/// </summary>
	private static EventsManager _instance = null;

	/// <summary>
	/// The periodic refresh begins when Unity starts this component and stops with it.
	/// </summary>
	void Start () {
		StartCoroutine (RefreshCoroutine ());
	}
	
	/// <summary>
	/// Waits before each raise, so the first OnRefreshResources fires five seconds after Start.
	/// </summary>
	IEnumerator RefreshCoroutine() {
		while(true)
		{
			yield return new WaitForSeconds (5f);
			RefreshResources ();
		}
	}

	/// <summary>
	/// Returns null while no GameObject named EventsManager exists; the search by name runs again
	/// on each call until one is found and cached.
	/// </summary>
	public static EventsManager GetInstance()
	{
		if(_instance == null)
		{
			GameObject go = GameObject.Find("EventsManager");
			if(go != null)
			{
				_instance = go.GetComponent<EventsManager>();
			}
		}
		
		return _instance;
	}

	/// <summary>
	/// Day and night events carry no arguments; they only signal the switch.
	/// </summary>
	public void StartDay()
	{
		// Because of the null check, raising an event with no listeners does nothing; every
		// raising method below follows the same pattern.
		if(OnDayStart != null)
		{
			OnDayStart();
		}
	}

	public void StartNight()
	{
		if(OnNightStart != null)
		{
			OnNightStart();
		}
	}

	public void UpdateNotificationCount()
	{
		if(OnNotificationCountChange != null)
		{
			OnNotificationCountChange();
		}
	}
	
	/// <summary>
	/// Notification events only signal listeners; this class holds no count.
	/// </summary>
	public void ShowNotificationPopup()
	{
		if(OnShowNotificationPopupAction != null)
		{
			OnShowNotificationPopupAction();
		}
	}

	public void ShowNewspaper()
	{
		if(OnShowNewspaperPopup != null)
		{
			OnShowNewspaperPopup();
		}
	}

	public void BuildingCapacityFull(FarmBuilding building)
	{
		if(OnBuildingCapacityFullAction != null)
		{
			OnBuildingCapacityFullAction(building);
		}
	}

	public void ShowBuildingLoadPopup(FarmBuilding building,List<FarmProduct> products, bool isGetPanelGeneric)
	{
		if(OnShowBuildingLoadPopupAction != null)
		{
			OnShowBuildingLoadPopupAction(building,products,isGetPanelGeneric);
		}
	}

	/// <summary>
	/// Field change and field popup events pass the FarmField instance through to listeners.
	/// </summary>
	public void FieldChange(FarmField field)
	{
		if(OnFieldChangeAction != null)
		{
			OnFieldChangeAction(field);
		}
	}
	
	public void ShowFieldPopup(FarmField field)
	{
		if(OnShowFieldPopupAction != null)
		{
			OnShowFieldPopupAction(field);
		}
	}
	
	public void HideFieldPopup()
	{
		if(OnHideFieldPopupAction != null)
		{
			OnHideFieldPopupAction();
		}
	}

	public void BuildingCapacityChanged(FarmBuilding building)
	{
		if(OnBuildingCapacityChange != null)
		{
			OnBuildingCapacityChange(building);
		}
	}

	/// <summary>
	/// Unlike the building button pair, the popup's hide event carries no building.
	/// </summary>
	public void ShowBuildingPopup(FarmBuilding building)
	{
		if(OnShowBuildingPopupAction != null)
		{
			OnShowBuildingPopupAction(building);
		}
	}
	
	public void HideBuildingPopup()
	{
		if(OnHideBuildingPopupAction != null)
		{
			OnHideBuildingPopupAction();
		}
	}

	public void ShowBuildingButton(FarmBuilding building,bool isGeneric)
	{
		if(OnShowBuildingButtonAction != null)
		{
			OnShowBuildingButtonAction(building,isGeneric);
		}
	}

	/// <summary>
	/// BuildingActivator raises this on every Player exit from its trigger, even when the button
	/// was never shown because a vehicle was active.
	/// </summary>
	public void HideBuildingButton(FarmBuilding building)
	{
		if(OnHideBuildingButtonAction != null)
		{
			OnHideBuildingButtonAction(building);
		}
	}

	/// <summary>
	/// Despite the Button names, these raise OnShowBuildingUnloadAction and
	/// OnHideBuildingUnloadAction.
	/// </summary>
	public void ShowBuildingUnloadButton(FarmBuilding building,List<FarmProduct> products)
	{
		if(OnShowBuildingUnloadAction != null)
		{
			OnShowBuildingUnloadAction(building,products);
		}
	}
	
	public void HideBuildingUnloadButton(FarmBuilding building)
	{
		if(OnHideBuildingUnloadAction != null)
		{
			OnHideBuildingUnloadAction(building);
		}
	}

	/// <summary>
	/// Tool status and vehicle capacity events pass FarmEquipment, while connect and disconnect
	/// pass FarmVehicle.
	/// </summary>
	public void ToolStatusChanged(FarmEquipment tool)
	{
		if(OnToolStatusChange != null)
		{
			OnToolStatusChange(tool);
		}
	}

	public void ConnectTool(FarmVehicle tool)
	{
		if(OnConnectToolAction != null)
		{
			OnConnectToolAction(tool);
		}
	}

	public void DisconnectTool(FarmVehicle tool)
	{
		if(OnDisconnectToolAction != null)
		{
			OnDisconnectToolAction(tool);
		}
	}

	public void VehicleCapacityChanged(FarmEquipment vehicle)
	{
		if(OnVehicleCapacityChange != null)
		{
			OnVehicleCapacityChange(vehicle);
		}
	}

	public void VehicleFuelChanged()
	{
		if(OnVehicleFuelChange != null)
		{
			OnVehicleFuelChange();
		}
	}

	/// <summary>
	/// Vehicle change, fuel change, newspaper and amount change events carry no data, so listeners
	/// read the current state themselves.
	/// </summary>
	public void VehicleChanged()
	{
		if(OnVehicleChange != null)
		{
			OnVehicleChange();
		}
	}

	/// <summary>
	/// Field entry and exit pass the general Vehicle type, not FarmVehicle.
	/// </summary>
	public void EnterField(Vehicle vehicle)
	{
		if(OnVehicleEnterField != null)
		{
			OnVehicleEnterField(vehicle);
		}
	}
	
	public void ExitField(Vehicle vehicle)
	{
		if(OnVehicleExitField != null)
		{
			OnVehicleExitField(vehicle);
		}
	}

	public void EnterVehicle(FarmVehicle vehicle)
	{
		if(OnEnterVehicleAction != null)
		{
			OnEnterVehicleAction(vehicle);
		}
	}

	public void ExitVehicle(FarmVehicle vehicle)
	{
		if(OnExitVehicleAction != null)
		{
			OnExitVehicleAction(vehicle);
		}
	}
	
	/// <summary>
	/// The VehicleAction value tells listeners which action the button is for; hiding passes only
	/// the action.
	/// </summary>
	public void ShowVehicleButton(Vehicle vehicle,VehicleAction action)
	{
		if(OnShowVehicleAction != null)
		{
			OnShowVehicleAction(vehicle,action);
		}
	}
	
	public void HideVehicleButton(VehicleAction action)
	{
		if(OnHideVehicleAction != null)
		{
			OnHideVehicleAction(action);
		}
	}
	
	/// <summary>
	/// Called every five seconds by RefreshCoroutine, and can also be called directly for an
	/// immediate refresh.
	/// </summary>
	public void RefreshResources()
	{
		if(OnRefreshResources != null)
		{
			OnRefreshResources();
		}
	}

	public void AmountChanged()
	{
		if(OnAmountChange != null)
		{
			OnAmountChange();
		}
	}
	
	/// <summary>
	/// Action kinds passed with the vehicle button events.
	/// </summary>
	public enum VehicleAction
	{
		Enter,
		Exit,
		Attach,
		Detach,
		Raise,
		GoDown,
		Show,
		Hide,
		Change,
		CameraChange,
		Activate,
		Disactivate,
		StartAI,
	}
}
