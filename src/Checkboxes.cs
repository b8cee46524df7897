/*
 * Groups Checkbox triggers into sets by trigger type and reports whether every checkbox of a type
 * is active. Start pushes each set's type down to its checkboxes, which then call UpdateData on
 * every enter, exit or stay.
 */
using System.Collections.Generic;
using UnityEngine;

public class Checkboxes : MonoBehaviour
{

	[System.Serializable]
	public class CheckBoxesSet
	{

		public BuildingTrigger.TriggerTypes triggerType;
		public List<Checkbox> checkboxes = new List<Checkbox> ();
		public int activeCheckboxes;
		public int maxActiveCheckboxes;
	}

	public CheckBoxesSet[] checkboxesSet;
	public bool startAnimation = true;

	private void Start ()
	{

		for (int i = 0; i < checkboxesSet.Length; i++) {
			foreach (Checkbox c in checkboxesSet[i].checkboxes) {
				c.triggerType = checkboxesSet [i].triggerType;
			}
		}

	}


	public void UpdateData (BuildingTrigger.TriggerTypes acceptedTypes)
	{

		// Every set with the given type is recounted, not just the first.
		for (int i = 0; i < checkboxesSet.Length; i++) {
			if (checkboxesSet [i].triggerType == acceptedTypes) {

				checkboxesSet [i].activeCheckboxes = 0;
				foreach (Checkbox c in checkboxesSet[i].checkboxes) {
					if (c.isActive) {
						checkboxesSet [i].activeCheckboxes ++;
					}
				}

			}
		}
	}

	public bool isReady (BuildingTrigger.TriggerTypes acceptedTypes)
	{
		UpdateData (acceptedTypes);

		for (int i = 0; i < checkboxesSet.Length; i++) {
			if (checkboxesSet [i].triggerType == acceptedTypes) {
				// Only the first matching set decides; a set with no checkboxes counts as ready,
				// and a type with no set gives false.
				if (checkboxesSet [i].activeCheckboxes == checkboxesSet [i].checkboxes.Count) {
					return true;
				} else {
					return false;
				}
			}
		}

		return false;
	}
}
