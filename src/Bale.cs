/*
 * Once a bale is marked active, it waits about two seconds of frames, then saves a BaleData
 * snapshot of its world position, rotation and kind into the shared Fields bale list, which Fields
 * writes to disk and respawns bales from. While isLoading is set, the bale copies the loading
 * hook's pose every frame. BaleData keeps the rotation as the four separate quaternion components.
 */
using UnityEngine;

public class Bale : MonoBehaviour {

	public bool isActive;
	public FarmProduct farmProduct;
	public Transform loadingHook;
	public bool isLoading;
	private float saveTime = 0f;
	public bool needUpdate;
	public Plant.PlantTypes baleType = Plant.PlantTypes.WHEAT;

	public BaleData data;

	public void Update() {
		if(isActive) {
			
			// The snapshot is taken once per activation, because isActive is cleared here. A
			// second record is added only if something sets isActive again.
			if( saveTime < 2f ) saveTime+= Time.deltaTime;
			else {
				saveTime = 0f;
				isActive = false;
				data = new BaleData();
				data.position_x = transform.position.x;
				data.position_y = transform.position.y;
				data.position_z = transform.position.z;
				data.rotation_x = transform.rotation.x;
				data.rotation_y = transform.rotation.y;
				data.rotation_z = transform.rotation.z;
				data.rotation_w = transform.rotation.w;
				data.baleType = baleType;
				Fields.GetInstance().bales.Add( data );
			}
		}
		if(isLoading) {
			transform.position = loadingHook.position;
			transform.rotation = loadingHook.rotation;
		}
	}

	[System.Serializable]

	public class BaleData {

		public float position_x;
		public float position_y;
		public float position_z;
		public float rotation_x;
		public float rotation_y;
		public float rotation_z;
		public float rotation_w;
		/// <summary>
		/// OptionalField lets saves written without baleType still deserialize.
		/// </summary>
		[System.Runtime.Serialization.OptionalField]
		public Plant.PlantTypes baleType;

		public Vector3 getPosition() {
			return new Vector3(position_x, position_y, position_z);
		}

		public Quaternion getRotation() {
			return new Quaternion(rotation_x, rotation_y, rotation_z, rotation_w);
		}
	}
}
