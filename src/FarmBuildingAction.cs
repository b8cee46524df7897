/*
 * Describes one building action: an action kind from the enum plus a display name and description.
 */
using UnityEngine;

public class FarmBuildingAction : ScriptableObject
{
    public FarmBuildingActions action;
    public string actionName;
    public string actionDescription;
    public enum FarmBuildingActions
    {
        BUY,
        SELL,
        PUT,
        GET,
        UPGRADE,
        MIXER
    }
}
