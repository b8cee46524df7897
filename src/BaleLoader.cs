/*
 * Moves bales caught by a trigger along an animation path, then swings an arm that hands them to
 * the cargo display and the tool's cargo. OnTriggerEnter makes each new bale kinematic, parents it
 * to the loader and queues a BaleLoad in balesLoaded. FixedUpdate steps each active load between
 * path points at one second per segment and counts bales that finish in balesReadyCount. Once two
 * are ready, it raises the arm past 90 degrees, transfers loading bales, lowers the arm back and
 * reactivates the rest. Move advances the balesCargo entries after a one-second delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaleLoader : MonoBehaviour {
	public int maxBalesCount = 8;
	public FieldTool fieldTool;
	public CargoBaleShow baleShow;
	public Transform arm;
	public float armRotation;
	public int balesReadyCount;
	public int armDirection = 1;
	private bool isRotation;
	public AnimationPath mover;
	public AnimationPath path;
	public AnimationCurve curve;
	private float loaderHeight;
	public List<Bale> bales = new List<Bale>();
	public List<BaleLoad> balesLoaded = new List<BaleLoad>();
	public List<BaleLoad> balesCargo = new List<BaleLoad>();

	void OnCollisionEnter(Collision col) {		
	}

	void OnTriggerEnter(Collider col) {		
		// Capacity is checked against balesCargo, not against balesLoaded.
		if(balesCargo.Count >= maxBalesCount){			
			return;
		}

		if(col.tag == "Bale") {
			
			Bale bale = col.gameObject.GetComponent<Bale>();

			// Physics is turned off before the Contains test, so a bale that is already tracked is
			// only made kinematic again.
			bale.GetComponent<Rigidbody>().useGravity = false;
			bale.GetComponent<Rigidbody>().isKinematic = true;
						if(!bales.Contains(bale)) { 				
				// A bale turned more than 120 degrees away from the loader is spun 180 degrees
				// about its local Y axis.
				if(Quaternion.Angle(col.gameObject.transform.rotation, transform.rotation) > 120f ) {
					col.gameObject.transform.Rotate(0,180,0);
				}
				col.gameObject.transform.parent = gameObject.transform;
				bales.Add(bale);				
				BaleLoad baleLoad = new BaleLoad();				
				baleLoad.bale = bale;
				baleLoad.currentPosition = 0;
				balesLoaded.Add(baleLoad);
				
			}

		}
	}

	

	void FixedUpdate () {
		if(balesReadyCount >= 2)
		{
			if(!isRotation) { 
				isRotation = true;
				Move();	
			}
			// The arm turns 45 degrees per second in armDirection. Starting from 0, it passes 90
			// after about two seconds.
			arm.transform.Rotate(new Vector3(0,0,Time.deltaTime * 45f * armDirection) );
			// eulerAngles.z lies in 0 to 360, so swinging back below zero reads as a value near
			// 360, which the greater-than-300 test catches.
			armRotation = arm.transform.rotation.eulerAngles.z;
			
			// Above 90 degrees the arm reverses. Each load flagged isLoading is handed once to
			// baleShow and fieldTool, re-parented, hidden and collected for removal.
			if(armRotation > 90f ) {				
				armDirection = -1;		

									List<BaleLoad> removeLoads = new List<BaleLoad>();
					foreach(BaleLoad  baleLoad in balesLoaded) {
						if(baleLoad.isLoading){
							baleLoad.isLoading = false;
							baleShow.AddBale( baleLoad.bale.farmProduct);
							fieldTool.AddCargo( baleLoad.bale.farmProduct, 1);
							baleLoad.isLoaded = true;
							baleLoad.currentPosition = 0;
							baleLoad.time = 0;

							baleLoad.bale.transform.parent = gameObject.transform;
							baleLoad.startPosition = baleLoad.bale.transform.localPosition;

							baleLoad.bale.GetComponent<Renderer>().enabled = false;
							removeLoads.Add(baleLoad);
						}
					}
					// Removal runs after the loop because changing a List inside its own foreach
					// throws.
					foreach(BaleLoad baleLoad in removeLoads) {						
						if(balesLoaded.Contains(baleLoad)) {
							balesLoaded.Remove(baleLoad);
						}
					}	 			
			}		
			// When the arm is back, the ready count, direction and arm pose are reset, and every
			// remaining load is reactivated so it continues along the path.
			if(armRotation < 0f || armRotation > 300f) {				
				balesReadyCount = 0;
				armDirection = 1;
				arm.transform.localRotation = Quaternion.identity;
				foreach(BaleLoad baleLoad in balesLoaded) {
					baleLoad.isActive = true;
				}
			}			
		}
		foreach(BaleLoad baleCargo in balesCargo){
			if(baleCargo.isActive) {
				// Each active cargo bale takes the rotation of mover's point and rises along its
				// own up axis at a quarter unit per second for one second.
				if(baleCargo.time >= 1f ) { 
					baleCargo.isActive = false;
					baleCargo.time = 0f;
					baleCargo.startPosition = baleCargo.bale.transform.localPosition;	
				}else {
					baleCargo.bale.transform.rotation = mover.GetPoint(baleCargo.currentPosition).transform.rotation;
					baleCargo.bale.transform.position += baleCargo.bale.transform.up * Time.deltaTime / 4f;
					baleCargo.time += Time.deltaTime;
				}
			}
		}
		foreach(BaleLoad baleLoad in balesLoaded) {
			if(baleLoad.isLoading) {
				// Loads waiting at the loading point are pinned to that path point on every step.
				baleLoad.bale.transform.position = path.GetPoint(baleLoad.currentPosition).transform.position;
				baleLoad.bale.transform.rotation = path.GetPoint(baleLoad.currentPosition).transform.rotation;
			}
			if(baleLoad.isActive){
				// A segment ends when time reaches 1. HasNextPoint, given balesReadyCount, decides
				// whether the bale moves on. At the end of the path a loading point switches the
				// bale to isLoading, while any other end point just parks it; both cases increase
				// balesReadyCount.
				if(baleLoad.time >= 1f ) {
					baleLoad.isMoving = false;
					if(!path.HasNextPoint(baleLoad.currentPosition + 1, balesReadyCount)) {
						AnimationPoint currentPoint = path.GetPoint(baleLoad.currentPosition);
						if(currentPoint.isLoadingPoint) {
							balesReadyCount++;
							baleLoad.isActive = false;
							baleLoad.isLoading = true;
							if(balesCargo.Count > 0 && balesReadyCount >= 2) { 
								StartCoroutine("Move");
							}
							continue;
						}
						balesReadyCount++;
						baleLoad.isActive = false;
						continue;
					}
					baleLoad.currentPosition++;
				}
				AnimationPoint nextPoint = path.GetPoint(baleLoad.currentPosition);
				if(!baleLoad.isMoving) {
					// The first segment starts from the bale's own pose where it entered. Later
					// segments start from the previous path point.
					if(baleLoad.currentPosition == 0) {
						baleLoad.startPosition = baleLoad.bale.transform.position;
						baleLoad.startRotation = baleLoad.bale.transform.rotation;
						if(!path.HasNextPoint(baleLoad.currentPosition + 1, balesReadyCount) ) {
							baleLoad.isActive = false;
						}
					}else {
						baleLoad.startPosition = path.GetPoint(baleLoad.currentPosition - 1).transform.position;
						baleLoad.startRotation = path.GetPoint(baleLoad.currentPosition - 1).transform.rotation;
					}
					baleLoad.isMoving = true;
					baleLoad.time = 0f;
				}
				if(baleLoad.isActive) {
					baleLoad.time += Time.deltaTime;
					// time is the Lerp factor, so each segment takes one second. For example,
					// after 0.5 s the bale is halfway to nextPoint.
					baleLoad.bale.transform.position = Vector3.Lerp(baleLoad.startPosition, nextPoint.transform.position, baleLoad.time );
					baleLoad.bale.transform.rotation = Quaternion.Slerp(baleLoad.startRotation, nextPoint.transform.rotation, baleLoad.time );
				}
			}
		}
	}

	/// <summary>
	/// After one second, this marks every cargo entry active and advances its mover index, then
	/// sets isRotation.
	/// </summary>
	IEnumerator Move() {
		yield return new WaitForSeconds(1f);
		foreach(BaleLoad baleCargo in balesCargo){
			loaderHeight = 0f;
			baleCargo.isActive = true;
			baleCargo.currentPosition++;
		}
		isRotation = true;
	}
	/// <summary>
	/// Progress record for one bale: path index, time within the segment, start pose and state
	/// flags.
	/// </summary>
	public class BaleLoad {	
		public int currentPosition;
		public Bale bale;
		public float time;
		public Vector3 startPosition = Vector3.zero;
		public Quaternion startRotation = Quaternion.identity;
		public bool isActive = true;
		public bool isMoving;
		public bool isLoading;
		public bool isLoaded;
	}
}
