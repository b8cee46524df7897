using UnityEngine;

/// <summary>
/// Effect objects (dust, spray, sound) that a vehicle shows while one of its actions runs.
/// </summary>
public class VehicleEffects : MonoBehaviour
{
    [System.Serializable]
    public class ActionEffect
    {
        public FarmVehicleAction action;
        public GameObject[] effects;
    }

    public ActionEffect[] actionEffects;

    /// <summary>
    /// Starting an action also stops the effects of the action it undoes.
    /// </summary>
    public void StartEffect(FarmVehicleAction action)
    {
        foreach (ActionEffect e in actionEffects)
        {
            if (e.action == action)
            {
                SetEffects(e, true);
            }
            else if (e.action != null && e.action.deactivate == action)
            {
                SetEffects(e, false);
            }
        }
    }

    public void StopEffect(FarmVehicleAction action)
    {
        foreach (ActionEffect e in actionEffects)
        {
            if (e.action == action)
            {
                SetEffects(e, false);
            }
        }
    }

    void SetEffects(ActionEffect e, bool value)
    {
        foreach (GameObject effect in e.effects)
        {
            effect.SetActive(value);
        }
    }
}
