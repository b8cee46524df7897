/*
 * A scene singleton that saves bale snapshots and per-field plant lists to per-slot files with
 * BinaryFormatter. Start begins SaveData and then respawns saved bales. Every 30 seconds SaveData
 * writes the bale list and each field whose needUpdate or needTextureUpdate flag is set, clearing
 * the flag first. Field calls Load to fill allPlants and seededPlants, either from its file or
 * from defaults, and hands them to its PlantsData. Reads go through SaveDataBinder, which rejects
 * any type not on its list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

public class Fields : MonoBehaviour {

	public List<Bale.BaleData> bales = new List<Bale.BaleData>();

	private static Fields _instance = null;

	public Field[] fields;

	public static Fields GetInstance() {
		if(_instance == null) {
			// Found by the GameObject name "Fields" on the first call, then cached.
			_instance = GameObject.Find("Fields").GetComponent<Fields>();
		}
		return _instance;
	}

	// Use this for initialization
	void Start () {
		// Stopping by name first keeps a second call from leaving two save loops running.
		StopCoroutine("SaveData");
		StartCoroutine("SaveData");
		LoadBales();
	}

	public Field GetNearestField() {
		// With no active vehicle, distances are measured from the world origin. A field qualifies
		// only if it is closer than 10000 units; if none is, the result is null.
		Vector3 vehiclePos = Vector3.zero;

		if(Player.GetInstance().activeVehicle != null) {
			vehiclePos = Player.GetInstance().activeVehicle.transform.position;
		}

		float minDistance = 10000f;
		Field nearestField = null;
		foreach(Field field in fields) {
			float distance = Vector3.Distance(field.transform.position, vehiclePos );
			if(distance < minDistance) {
				minDistance = distance;
				nearestField = field;
			}
		}
		return nearestField;
	}

	IEnumerator SaveData() {
		while(true) {
			yield return new WaitForSeconds(30f);
			// Bales are written on every cycle, whatever the field flags say.
			SaveBales();
			foreach(Field field in fields) {
				if(field.needUpdate) {
					// The flag is cleared before writing, so a change made during the save waits
					// for the next cycle.
					field.needUpdate = false;
					Save( field );
				}
				if(field.needTextureUpdate) {
					field.needTextureUpdate = false;
					field.SaveTexure();
				}
			}
		}
	}

	public void SaveBales() {
		BinaryFormatter binary = new BinaryFormatter();
		// File.Create replaces any earlier file for this slot.
		using (FileStream fs = File.Create(Application.persistentDataPath + "/field_bales"+GameController.getInstance().currentSlot+".mg"))
		{
			binary.Serialize(fs, bales);
		}
	}

	public void LoadBales() {
		
		if(File.Exists(Application.persistentDataPath + "/field_bales"+GameController.getInstance().currentSlot+".mg")) {
			BinaryFormatter binary = new BinaryFormatter();
			binary.Binder = new SaveDataBinder();
			using (FileStream fs = File.Open(Application.persistentDataPath + "/field_bales"+GameController.getInstance().currentSlot+".mg", FileMode.Open))
			{
				// The deserialized list replaces bales. Snapshots that Bale appends later land in
				// this list and are written on the next cycle.
				bales = (List<Bale.BaleData>)binary.Deserialize(fs);

				GameObject _baleObject;
				foreach(Bale.BaleData baleData in bales) {
					// Each saved bale respawns from the object of its kind with physics enabled and
					// keeps its saved record as data.
					_baleObject = Instantiate(baleData.baleType == Plant.PlantTypes.GRASS ? Plants.GetInstance().grassBaleObject : Plants.GetInstance().baleObject);
					_baleObject.transform.position = baleData.getPosition();
					_baleObject.transform.rotation = baleData.getRotation();
					_baleObject.GetComponent<Bale>().data = baleData;
					_baleObject.GetComponent<Rigidbody>().isKinematic = false;
					_baleObject.GetComponent<Rigidbody>().useGravity = true;
				}
			}
		}


	}

	public void Save( Field field ) {
		BinaryFormatter binary = new BinaryFormatter();
		using (FileStream fs = File.Create(Application.persistentDataPath + "/field_ "+field.index.ToString()+"_"+GameController.getInstance().currentSlot+".mg"))
		{
			binary.Serialize(fs, field.allPlants);
		}
	}

	public void Load( Field field ) {
		List<Field.PlantData> _plants;
		if(File.Exists(Application.persistentDataPath + "/field_ "+field.index.ToString()+"_"+GameController.getInstance().currentSlot+".mg")) {	

			BinaryFormatter binary = new BinaryFormatter();
			binary.Binder = new SaveDataBinder();
			using (FileStream fs = File.Open(Application.persistentDataPath + "/field_ "+field.index.ToString()+"_"+GameController.getInstance().currentSlot+".mg", FileMode.Open))
			{
				_plants = (List<Field.PlantData>)binary.Deserialize(fs);
				// The loaded list replaces allPlants and is passed to PlantsData before the seeded
				// entries are collected.
				field.allPlants = _plants;
				field.plants.SetPlants(_plants);

				foreach(Field.PlantData plant in field.allPlants) {
					// NOTHING counts as unseeded and is not tracked for growth.
					if (plant.plantType != Plant.PlantTypes.NOTHING) {
						field.seededPlants.Add( plant );
					}
				}
			}
		}else {
			// Without a save file, each child of plants gets one entry indexed by child order with
			// the field defaults, tracked for growth like loaded ones. plantTime 0 makes these
			// overdue at once.
			for(int i = 0, len = field.plants.transform.childCount; i < len; i++ ) {
				Field.PlantData plant = new Field.PlantData();
				plant.index = i;
				plant.plantType = field.defaultType;
				plant.plantStage = field.defaultStage;
				plant.plantTime = 0;
				plant.quantity = field.defaultQuantity;
				field.allPlants.Add( plant );
				if (plant.plantType != Plant.PlantTypes.NOTHING) {
					field.seededPlants.Add( plant );
				}
			}
			// PlantsData receives the defaults only after every child has its entry.
			field.plants.SetPlants(field.allPlants);

		}
	}

	/// <summary>
	/// Resolves each type named in the stream and accepts only the listed save types. The array
	/// types are included because a List stores its items in an array. Any other type throws
	/// SerializationException, which stops deserialization.
	/// </summary>
	class SaveDataBinder : SerializationBinder {
		static readonly Type[] allowedTypes = {
			typeof(List<Bale.BaleData>), typeof(Bale.BaleData), typeof(Bale.BaleData[]),
			typeof(List<Field.PlantData>), typeof(Field.PlantData), typeof(Field.PlantData[]),
			typeof(Plant.PlantTypes)
		};

		public override Type BindToType(string assemblyName, string typeName) {
			// Type.GetType returns null for a name it cannot resolve, which also ends in the throw
			// below.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if(type != null && Array.IndexOf(allowedTypes, type) >= 0) {
				return type;
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}
}
