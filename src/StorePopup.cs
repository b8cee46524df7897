using UnityEngine;

/// <summary>
/// Empty component with no behaviour; lifecycle methods do nothing.
/// </summary>
public class StorePopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
