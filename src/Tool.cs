/*
 * Base for tool behaviours that react to plants reported by a collider.
 */
using UnityEngine;

public abstract class Tool : MonoBehaviour
{
    protected FarmEquipment equipment;
    protected FieldTool tool;

    // Use this for initialization
    void Awake()
    {
        // Awake looks for FarmEquipment and FieldTool on this object first, then on the parent. A
        // root object with neither would throw on transform.parent.
        equipment = gameObject.GetComponent<FarmEquipment>();
        tool = gameObject.GetComponent<FieldTool>();

        if (equipment == null)
        {
            equipment = transform.parent.gameObject.GetComponent<FarmEquipment>();
        }

        if (tool == null)
        {
            tool = transform.parent.gameObject.GetComponent<FieldTool>();
        }
    }

    public abstract void TriggerPlantEnter(Plant plant);
}
