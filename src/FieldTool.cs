/*
 * Attaches a tool to a vehicle, keeps it on one of the vehicle's anchors each physics step, and
 * changes the vehicle's topSpeedReduction as the tool is attached, lowered, raised or detached.
 * Connect stores the vehicle and the VehicleConnection whose anchors FixedUpdate reads. Disconnect
 * clears them, and FixedUpdate then stops moving the tool because isConnected is false. Activate
 * and Deactivate set isActive and ask the vehicle to lower or raise the tool. Deactivate also
 * raises a tool status event. Entering a trigger tagged Field while hauled by an AI vehicle sends
 * an ACTIVATE action.
 */
using UnityEngine;

public class FieldTool : FarmEquipment
{
    public VehicleSlotType slotType;
    VehicleConnection vehicleConnection;
    public Vehicle connectedVehicle;
    public enum ToolConectionType { STATIC, DYNAMIC, FIXED, OTHER };
    public ToolConectionType currentConnectionType;
    public enum ToolTypes { PLOW, SEEDER, HARVESTER, BALER, BALELOADER, FERTILIZER, OTHER };
    public ToolTypes currentToolType;
    public Animator animator;
    /// <summary>
    /// Gates all anchor following in FixedUpdate. Connect sets it and Disconnect clears it.
    /// </summary>
    bool isConnected;
    float prevAngle;
    public GameObject connectionObject;

    public override void Init()
    {
    }

    public void MakeAction(FarmVehicleAction action)
    {
        foreach (FarmVehicleAction a in vehicleObject.actions)
        {
            if (a == action)
            {
            }
        }
    }

    public override void Activate()
    {
        isActive = true;
        if (connectedVehicle != null)
        {
            connectedVehicle.topSpeedReduction = 0.5f;
            connectedVehicle.LowerTool();
        }
    }

    public override void Deactivate()
    {
        isActive = false;
        if (connectedVehicle != null)
        {
            connectedVehicle.topSpeedReduction = 0.75f;
            connectedVehicle.RaiseTool();
        }
        EventsManager.GetInstance().ToolStatusChanged(this);
    }

    public void Connect(Vehicle vehicle, VehicleConnection vc)
    {
        // connectedParent is the FarmEquipment-level link that the Tool subclasses read for cargo
        // and capacity, and connectedVehicle is the same object typed as Vehicle.
        connectedParent = vehicle;
        connectedVehicle = vehicle;
        if (connectedVehicle != null)
        {
            // While attached and raised the reduction is 0.75, lowered by Activate it is 0.5, and
            // Disconnect sets it to 1.
            connectedVehicle.topSpeedReduction = 0.75f;
        }

        isConnected = true;

        // vc must not be null if the connection type is DYNAMIC, STATIC or FIXED with a
        // connectionObject set, because FixedUpdate reads its anchors without a null check.
        vehicleConnection = vc;

        // Raised after the link is stored, so listeners see the new parent.
        EventsManager.GetInstance().VehicleCapacityChanged(this);
    }

    public void Disconnect()
    {
        if (connectedVehicle != null)
        {
            connectedVehicle.topSpeedReduction = 1f;
        }
        connectedParent = null;
        connectedVehicle = null;
        isConnected = false;

        vehicleConnection = null;
    }

    private void FixedUpdate()
    {
        if (isConnected)
        {
            if (currentConnectionType == ToolConectionType.DYNAMIC && connectionObject)
            {
                // Adds the offset from connectionObject to the tool origin onto the anchor, so
                // connectionObject lands on the anchor. For example, with the tool at (0,0,0),
                // connectionObject at (0,0,2) and the anchor at (5,0,5), the tool moves to
                // (5,0,3). The offset uses the previous step's orientation, because rotation is
                // set afterwards.
                gameObject.transform.position = vehicleConnection.dynamicAnchor.position + (gameObject.transform.position - connectionObject.transform.position);
                gameObject.transform.rotation = vehicleConnection.dynamicAnchor.rotation;
            }

            if (currentConnectionType == ToolConectionType.STATIC)
            {
                // Rotation follows the anchor at a rate scaled by speed, so a stationary player
                // vehicle leaves the tool's heading where it was while an AI vehicle, or none,
                // always turns it at a fixed 0.5.
                float speed = 1;
                if (connectedVehicle == null || connectedVehicle.isAIController)
                {
                    speed = 0.5f;
                } else
                {
                    // The Slerp factor is deltaTime times speed. At 2 m/s with a 0.02 s step the
                    // tool turns 4% of the way per step. Slerp clamps the factor at 1, so at 50
                    // m/s or more it snaps to the anchor's rotation.
                    speed = connectedVehicle.GetComponent<Rigidbody>().velocity.magnitude;
                }
                if (connectionObject)
                {
                    gameObject.transform.position = vehicleConnection.staticAnchor.position + (gameObject.transform.position - connectionObject.transform.position);
                    gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, vehicleConnection.staticAnchor.rotation, Time.deltaTime * speed);
                }
            }

            if (currentConnectionType == ToolConectionType.FIXED && connectionObject)
            {
                gameObject.transform.position = vehicleConnection.staticAnchor.position + (gameObject.transform.position - connectionObject.transform.position);
                // FIXED copies the anchor rotation outright, with no smoothing.
                gameObject.transform.rotation = vehicleConnection.staticAnchor.rotation;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Field"))
        {
            // Leaving a field makes no change to the tool's state.
            if (connectedVehicle != null && connectedVehicle.isAIController)
            {
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Field"))
        {
            if (connectedVehicle != null && connectedVehicle.isAIController)
            {
                // Only tools hauled by an AI vehicle are switched on automatically when they enter
                // a field.
                SendAction(FarmVehicleAction.FarmBuildingActions.ACTIVATE);
            }
        }
    }

    public override void UpdateChildSaveData(VehicleData vd)
    {
    }

    public override void SetChildSaveData(VehicleData vd)
    {
    }
}
