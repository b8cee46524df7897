/*
 * Reports each Plant-tagged object that enters this trigger to its ToolTedder, which records it as
 * the tile that will receive the next tedded amount.
 */
using UnityEngine;

public class ToolTedderCollider : MonoBehaviour
{
    public ToolTedder parent;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Plant")
        {
            Plant plant = col.gameObject.GetComponent<Plant>();
            if (plant != null)
            {
                parent.TriggerTedderPlantEnter(plant);
            }
        }
    }
}
