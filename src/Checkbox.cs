/*
 * Trigger that flags itself active while a collider is inside and asks the parent's Checkboxes to
 * recount its set.
 */
using UnityEngine;

public class Checkbox : MonoBehaviour
{

	public bool isStay;
	public bool isActive;
	/// <summary>
	/// Overwritten by Checkboxes.Start with its set's type.
	/// </summary>
	public BuildingTrigger.TriggerTypes triggerType;

	private void OnDrawGizmos ()
	{

		if (isActive) {
			Gizmos.color = Color.green;
		} else {
			Gizmos.color = Color.red;
		}

		Gizmos.DrawCube (transform.position, Vector3.one * 0.1f);
	}

	private void OnTriggerEnter (Collider col)
	{
		isActive = true;
		transform.parent.GetComponent<Checkboxes> ().UpdateData (triggerType);


	}


	private void OnTriggerStay (Collider col)
	{
		if (isStay) {
			isActive = true;
			transform.parent.GetComponent<Checkboxes> ().UpdateData (triggerType);
		}
	}

	private void OnTriggerExit (Collider col)
	{
		// A single flag, not a count: any collider leaving clears it.
		isActive = false;
		transform.parent.GetComponent<Checkboxes> ().UpdateData (triggerType);
	}
}
