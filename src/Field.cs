/*
 * Keeps one farm field's plant records, growth timer and ground texture. On start, if the field is
 * unlocked, it asks Fields to load or create its plant records and starts PlantChecker. Every five
 * seconds PlantChecker advances seeded plants whose time has passed and sets needUpdate for the
 * periodic save. A field change event for the matching field reloads the records and restarts the
 * checker. The ground render texture is restored from a per-slot PNG file, or from ctrlTexture if
 * reading fails, and SaveTexure writes it back through ctrlTexture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityEngine;

public class Field : MonoBehaviour {

	[System.Serializable]

	public class PlantData {
		public int index;
		public int quantity = 1;
		public Plant.PlantTypes plantType;
		public int plantStage;
		public double plantTime;
		public bool isFertilized;

		/// <summary>
		/// currentPlant is a scene object, so NonSerialized keeps it out of the save file.
		/// </summary>
		[NonSerialized]
		public Plant currentPlant;
	}

	public Plant.PlantTypes defaultType;
	public int defaultStage;
	public int defaultQuantity;

	public int index = 1;
	public double stageChangeTime = 10d;
	public int maxStages = 4;
	public FarmField fieldObject;
	public PlantsData plants;

	public Texture2D ctrlTexture;
	public Texture2D ctrlTextureAlpha;
	public RenderTexture texture;

	public List<PlantData> allPlants = new List<PlantData>();

	public List<PlantData> seededPlants = new List<PlantData>();
	public bool isActive;
	public bool needUpdate;
	public bool needTextureUpdate;
	public bool isUnlocked;

	void OnEnable() {
		EventsManager.OnFieldChangeAction += FieldRefresh;
	}

	void OnDisable() {
		EventsManager.OnFieldChangeAction -= FieldRefresh;
	}

	// Use this for initialization
	void Start () {
		LoadTexure();

		if(IsUnlocked){
			Fields.GetInstance().Load( this );
			StartCoroutine( "PlantChecker" );		
		}
	}

	void OnBecameVisible() {

		if(IsUnlocked){
			Plants.GetInstance().Show( this );
		}
	}

	void OnBecameInvisible() {
		if(IsUnlocked){
			Plants.GetInstance().Hide( this );
		}
	}

	public void FieldRefresh(FarmField farmField) {
		// Only the matching unlocked field reacts. The checker is stopped before restarting so
		// that just one loop runs.
		if(farmField == fieldObject && fieldObject.IsUnlocked ){
			Fields.GetInstance().Load( this );
			StopCoroutine( "PlantChecker" );
			StartCoroutine( "PlantChecker" );
		}
	}

	public bool IsUnlocked {
		get { 
			// A true local flag wins; otherwise the state comes from fieldObject. The setter
			// writes only to fieldObject.
			if(isUnlocked){
				return isUnlocked;
			}
			return fieldObject.IsUnlocked; 
		}
		set {
			fieldObject.IsUnlocked = value; 
		}
	}

	public void LoadTexure() {
		try {
			// Any failure, such as a missing file or a decode error, falls back to blitting
			// ctrlTexture. LoadImage resizes tex to the stored PNG's size.
			FileStream fs = File.Open(Application.persistentDataPath + "/field_image_"+index+"_"+GameController.getInstance().currentSlot+".mg", FileMode.Open);
			BinaryReader binary = new BinaryReader(fs);
			Texture2D tex = new Texture2D(texture.width, texture.height, TextureFormat.ARGB32, false);
			byte[] imageData = binary.ReadBytes(10000000);
			fs.Close();

			tex.LoadImage(imageData);
			Graphics.Blit(tex, texture );
			Destroy(tex);
		}catch(Exception) {
			Graphics.Blit(ctrlTexture, texture );
		}

	}

	public void SaveTexure() {
		if(IsUnlocked){
			try {
				// ReadPixels reads from the active render texture, so it is set first and cleared
				// afterwards. ctrlTexture then holds the latest ground, which is also what
				// LoadTexure falls back to.
				RenderTexture.active = texture;
				ctrlTexture.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0,0);
				RenderTexture.active = null;
				ctrlTexture.Apply();
				byte[] bytes = ctrlTexture.EncodeToPNG();
				FileStream fs = File.Open(Application.persistentDataPath + "/field_image_"+index+"_"+GameController.getInstance().currentSlot+".mg", FileMode.Create);
				BinaryWriter binary = new BinaryWriter(fs);

				binary.Write(bytes);
				fs.Close();
			}catch(Exception ex) {
				Debug.LogWarning(ex.Message);
			}

		}
	}

	public void PlantSeeded( PlantData plant ) {
		seededPlants.Add( plant );
	}

	public void PlantHarvested( PlantData plant ) {
		seededPlants.Remove( plant );
	}

	public void SetPlants() {
	}

	IEnumerator PlantChecker() {
		while(true ) {
			yield return new WaitForSeconds(5f);
			System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			// Seconds since the Unix epoch in UTC, the same scale as plantTime.
			double timestamp = (System.DateTime.UtcNow - epochStart).TotalSeconds;
			List<PlantData> plantsToRemove = new List<PlantData>();
			foreach(PlantData plant in seededPlants) {
				// Thresholds count from plantTime. With stageChangeTime 10, stage 0 advances after
				// 10 s and stage 1 after 20 s. Each check moves a plant at most one stage.
				if( timestamp - plant.plantTime > stageChangeTime * ( plant.plantStage + 1 ) ) {

					// Entries without a spawned Plant object are skipped entirely.
					if(plant.currentPlant != null ) {
						if(plant.plantStage < maxStages) {


							plant.plantStage++;

							plant.currentPlant.SetStage(plant.plantStage);
							plant.currentPlant.UpdateRender();
						
							needUpdate = true;
						}
						if(plant.plantStage <= maxStages) {

							if(isActive) {
								plant.currentPlant.UpdateRender();
							}

							
						}else{
							
							// Entries above maxStages are collected here and removed after the
							// loop, so seededPlants is not changed while it is being enumerated.
							plantsToRemove.Add( plant );
						}
					}
				}
			}
			foreach(PlantData plant in plantsToRemove) {
				seededPlants.Remove( plant );
			}
		}
	}
}
