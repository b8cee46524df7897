using UnityEngine;

public class AnimationPoint : MonoBehaviour {
	/// <summary>
	/// Set in the editor to mark a point as a loading point.
	/// </summary>
	public bool isLoadingPoint;

	// Update is called once per frame
	void Update () 
	{

	}
}
