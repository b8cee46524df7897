using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Knows every vehicle and tool of the scene and keeps their pose, fuel and cargo in one XML file
/// per save slot; found by the scene object name "VehiclesManager".
/// </summary>
public class VehiclesManager : MonoBehaviour {

	public List<FarmEquipment> vehicles = new List<FarmEquipment>();

	private static VehiclesManager _instance = null;

	public static VehiclesManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = GameObject.Find("VehiclesManager").GetComponent<VehiclesManager>();
		}
		return _instance;
	}

	public void Set(FarmEquipment equipment)
	{
		if(!vehicles.Contains(equipment))
		{
			vehicles.Add(equipment);
		}
	}

	public void Save(int slot)
	{
		List<FarmEquipment.VehicleData> data = new List<FarmEquipment.VehicleData>();
		foreach(FarmEquipment equipment in vehicles)
		{
			// Destroyed equipment compares equal to null and is left out.
			if(equipment != null)
			{
				equipment.UpdateSaveData();
				data.Add(equipment.vd);
			}
		}
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<FarmEquipment.VehicleData>));
			FileStream file = File.Create(Application.persistentDataPath + "/vehicles_" + slot.ToString() + ".mg");
			serializer.Serialize(file, data);
			file.Close();
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Equipment is matched to its saved data by id; without a file nothing changes.
	/// </summary>
	public void Load(int slot)
	{
		if(!File.Exists(Application.persistentDataPath + "/vehicles_" + slot.ToString() + ".mg"))
		{
			return;
		}
		List<FarmEquipment.VehicleData> data;
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<FarmEquipment.VehicleData>));
			FileStream file = File.Open(Application.persistentDataPath + "/vehicles_" + slot.ToString() + ".mg", FileMode.Open);

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			data = (List<FarmEquipment.VehicleData>) serializer.Deserialize(XmlReader.Create(file, settings));
			file.Close();
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
			return;
		}

		foreach(FarmEquipment equipment in vehicles)
		{
			if(equipment == null)
			{
				continue;
			}
			foreach(FarmEquipment.VehicleData vd in data)
			{
				if(vd.id == equipment.vehicleObject.name)
				{
					equipment.vd = vd;
					equipment.transform.position = vd.getPosition();
					equipment.transform.rotation = vd.getRotation();
					equipment.SetSaveData();
					break;
				}
			}
		}
	}
}
