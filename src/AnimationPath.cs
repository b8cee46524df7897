/*
 * Holds an ordered array of animation points and returns one by index, clamping too-large indices
 * to the last point.
 */
using UnityEngine;

public class AnimationPath : MonoBehaviour
{
	public AnimationPoint[] points;

	public AnimationPoint GetPoint(int num){
		if (num >= points.Length)
			return points [points.Length - 1];
		return points[num];
	}

	public bool HasNextPoint(int pointNum, int baleNum){
		if (pointNum + baleNum + 1 > points.Length)
			return false;
		return true;
	} 

	void Update()
	{
	}

}
