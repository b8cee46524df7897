/*
 * Forwards each Plant-tagged object that enters this trigger to the assigned Tool, which decides
 * what to do with it.
 */
using UnityEngine;

public class ToolCollider : MonoBehaviour
{
    public Tool parent;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Plant")
        {
            Plant plant = col.gameObject.GetComponent<Plant>();
            if (plant != null)
            {
                parent.TriggerPlantEnter(plant);
            }
        }
    }
}
