/*
 * Spins decorative wheel transforms in proportion to how far the parent rigidbody moved since the
 * last sample, optionally only while the parent FieldTool is active.
 */
using UnityEngine;

public class FakeWheel : MonoBehaviour {

	public Transform[] fakeWheels;
	public bool rotateWhileActive;

	private Rigidbody _rigidbody;
	private Vector3 oldPosition = Vector3.zero;
	private FieldTool _tool;
	// Use this for initialization
	void Start () {
		// Both components come from the parent; if either is missing, Update does nothing.
		_rigidbody = transform.parent.GetComponent<Rigidbody>();
		_tool = transform.parent.GetComponent<FieldTool>();
	}
	
	// Update is called once per frame
	void Update () {

		if(_rigidbody != null && _tool != null ) {
			if(!rotateWhileActive || _tool.isActive) {
				// The zero check skips the very first sample, when there is no previous position
				// yet.
				if(oldPosition != Vector3.zero ) {
					float distance = (_rigidbody.transform.position - oldPosition).magnitude * 8000f;
					foreach(Transform wheel in fakeWheels){
						wheel.Rotate( distance * Time.deltaTime, 0,0 );
					}
				}
				// The position is recorded only while rotation is allowed. After an inactive
				// stretch, the first step therefore includes all the movement since the last
				// active sample.
				oldPosition = _rigidbody.transform.position;
			}
		}
	}
}
