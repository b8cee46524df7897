/*
 * Tracks which Vehicle the player drives. EnterVehicle and ExitVehicle set activeVehicle and the
 * vehicle's isActive flag, then raise EventsManager's enter or exit event followed by
 * VehicleChanged. The position and rotation getters answer from the vehicle while one is set.
 */
using UnityEngine;

/// <summary>
/// The player on foot, and the vehicle he drives; found by the scene object name "Player".
/// </summary>
public class Player : MonoBehaviour
{
    public Vehicle activeVehicle;

    private static Player _instance = null;

    /// <summary>
    /// Returns null while no object named Player exists, and a failed lookup is tried again on the
    /// next call.
    /// </summary>
    public static Player GetInstance()
    {
        if (_instance == null)
        {
            GameObject go = GameObject.Find("Player");
            if (go != null)
            {
                _instance = go.GetComponent<Player>();
            }
        }
        return _instance;
    }

    public Vehicle currentVehicle
    {
        get { return activeVehicle; }
    }

    public Vehicle GetActiveVehicle()
    {
        return activeVehicle;
    }

    /// <summary>
    /// While driving, the player is where his vehicle is.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (activeVehicle != null)
        {
            return activeVehicle.transform.position;
        }
        return transform.position;
    }

    public Vector3 GetRotation()
    {
        if (activeVehicle != null)
        {
            return activeVehicle.transform.eulerAngles;
        }
        return transform.eulerAngles;
    }

    /// <summary>
    /// The vehicle must not be null; listeners receive the vehicle's asset, not the component.
    /// </summary>
    public void EnterVehicle(Vehicle vehicle)
    {
        activeVehicle = vehicle;
        vehicle.isActive = true;
        EventsManager.GetInstance().EnterVehicle(vehicle.vehicleObject);
        EventsManager.GetInstance().VehicleChanged();
    }

    public void ExitVehicle()
    {
        if (activeVehicle == null)
        {
            return;
        }
        // Kept in a local so the exit event can still name the vehicle after activeVehicle is
        // cleared.
        Vehicle vehicle = activeVehicle;
        vehicle.isActive = false;
        activeVehicle = null;
        EventsManager.GetInstance().ExitVehicle(vehicle.vehicleObject);
        EventsManager.GetInstance().VehicleChanged();
    }
}
