/*
 * Each frame moves the checkbox marker to point2 while the vehicle carries any cargo and back to
 * point1 when it is empty.
 */
using UnityEngine;

public class CheckBoxSwitch : MonoBehaviour
{
	public Vehicle vehicle;
	public Transform point1;
	public Transform point2;
	public GameObject checkbox;

	private void OnEnable ()
	{
	}

	private void OnDisable ()
	{
	}

	private void Update ()
	{
		if (vehicle.cargo.Count > 0) {
			SwitchOn ();
		} else {
			SwitchOff ();
		}
	}

	private void SwitchOn ()
	{
		checkbox.transform.position = point2.position;
	}

	private void SwitchOff ()
	{
		checkbox.transform.position = point1.position;
	}
}
