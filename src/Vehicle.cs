using UnityEngine;
using UnityStandardAssets.Utility;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Drivable equipment that a FieldTool is hitched to; driven by the player through CarController
/// or by the AI along the field's waypoints.
/// </summary>
public class Vehicle : FarmEquipment
{
    public int currentFuel;
    // Share of CarController's top speed; FieldTool lowers it while hitched.
    public float topSpeedReduction = 1f;
    public bool isAIController;
    public FieldTool fieldTool;
    public VehicleConnection vehicleConnection;
    // How far the anchors drop when the hitched tool is lowered.
    public float toolLift = 0.25f;

    bool isToolLowered;
    CarUserControl userControl;
    CarAIControl aiControl;
    WaypointProgressTracker tracker;

    public override void Init()
    {
        userControl = GetComponent<CarUserControl>();
        aiControl = GetComponent<CarAIControl>();
        tracker = GetComponent<WaypointProgressTracker>();
        if (vehicleConnection == null)
        {
            vehicleConnection = GetComponent<VehicleConnection>();
        }
    }

    public override void Activate()
    {
        if (fieldTool != null)
        {
            fieldTool.Activate();
        }
    }

    public override void Deactivate()
    {
        if (fieldTool != null)
        {
            fieldTool.Deactivate();
        }
    }

    /// <summary>
    /// Hitches the tool to this vehicle's connection; a tool already hitched is let go first.
    /// </summary>
    public void AttachTool(FieldTool tool)
    {
        if (fieldTool != null)
        {
            DetachTool();
        }
        fieldTool = tool;
        connectedChildren.Add(tool);
        tool.Connect(this, vehicleConnection);
        EventsManager.GetInstance().ConnectTool(tool.vehicleObject);
    }

    public void DetachTool()
    {
        if (fieldTool == null)
        {
            return;
        }
        FieldTool tool = fieldTool;
        if (tool.isActive)
        {
            tool.Deactivate();
        }
        tool.Disconnect();
        connectedChildren.Remove(tool);
        fieldTool = null;
        EventsManager.GetInstance().DisconnectTool(tool.vehicleObject);
    }

    /// <summary>
    /// Moves the anchors the tool follows down; RaiseTool moves them back.
    /// </summary>
    public void LowerTool()
    {
        if (!isToolLowered)
        {
            isToolLowered = true;
            MoveAnchors(-toolLift);
        }
    }

    public void RaiseTool()
    {
        if (isToolLowered)
        {
            isToolLowered = false;
            MoveAnchors(toolLift);
        }
    }

    void MoveAnchors(float height)
    {
        if (vehicleConnection == null)
        {
            return;
        }
        if (vehicleConnection.staticAnchor != null)
        {
            vehicleConnection.staticAnchor.localPosition += Vector3.up * height;
        }
        // One transform can serve as both anchors; it moves once.
        if (vehicleConnection.dynamicAnchor != null && vehicleConnection.dynamicAnchor != vehicleConnection.staticAnchor)
        {
            vehicleConnection.dynamicAnchor.localPosition += Vector3.up * height;
        }
    }

    /// <summary>
    /// Lays the lanes from the nearest waypoint, as wide as the hitched tool works, and lets
    /// CarAIControl drive them.
    /// </summary>
    public void StartAI()
    {
        if (!vehicleObject.isAIEnabled)
        {
            return;
        }
        int size = vehicleObject.aiSize;
        if (fieldTool != null)
        {
            size = fieldTool.vehicleObject.aiSize;
        }
        isAIController = true;
        tracker.Init(size, this);
        tracker.enabled = true;
        aiControl.StartAI();
    }

    public void StopAI()
    {
        isAIController = false;
        if (tracker != null)
        {
            tracker.enabled = false;
        }
        if (aiControl != null)
        {
            aiControl.StopAI();
        }
    }

    /// <summary>
    /// While paused the vehicle takes no input and the AI does not drive it.
    /// </summary>
    public void PauseVehicle()
    {
        SetDriving(false);
    }

    public void ResumeVehicle()
    {
        SetDriving(true);
    }

    void SetDriving(bool value)
    {
        if (userControl != null)
        {
            userControl.enabled = value;
        }
        if (aiControl != null)
        {
            aiControl.enabled = value;
        }
        if (tracker != null && isAIController)
        {
            tracker.enabled = value;
        }
    }

    public override void UpdateChildSaveData(VehicleData vd)
    {
        vd.currentFuel = currentFuel;
    }

    public override void SetChildSaveData(VehicleData vd)
    {
        currentFuel = vd.currentFuel;
    }
}
