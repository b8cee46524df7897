/*
 * A vehicle action: its kind, an optional action that deactivates it, and whether it shows in the
 * UI.
 */
using UnityEngine;

public class FarmVehicleAction : ScriptableObject
{
    public FarmBuildingActions action;
    public FarmVehicleAction deactivate;
    public bool showUI = true;
    public enum FarmBuildingActions
    {
        UP_DOWN,
        DISCONNECT,
        UNLOAD,
        LOAD,
        ACTIVATE,
        DEACTIVATE,
        UNLOAD_HARVESTER
    }
}
