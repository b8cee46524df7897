/*
 * Lazily created singleton holding the list of farm assistants. The list is saved to and loaded
 * from one XML file in the persistent data folder, shared by all save slots. GetAssistantsNumber
 * counts the active ones.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class FarmAssistants
{
	/// <summary>
	/// Created on the first GetInstance call; it is not a MonoBehaviour, so it needs no scene
	/// object.
	/// </summary>
	private static FarmAssistants _instance;
	public List<FarmAssistant> assistances = new List<FarmAssistant>();
	
	public static FarmAssistants GetInstance()
	{
		if(_instance==null)
		{
			_instance=new FarmAssistants();
		}
		return _instance;
	}

	public int GetAssistantsNumber()
	{
		int returnNumber=0;
		foreach(FarmAssistant assist in assistances)
		{
			if(assist.isActive)
			{
				returnNumber++;
			}
		}
		return returnNumber;
	}

	/// <summary>
	/// A missing file leaves the current list untouched, and read errors are only logged.
	/// </summary>
	public void Load()
	{
		if(File.Exists(Application.persistentDataPath + "/assistances.mg"))
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<FarmAssistant>));
				using (FileStream file = File.Open(Application.persistentDataPath + "/assistances.mg", FileMode.Open))
				{
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					assistances=(List<FarmAssistant>) serializer.Deserialize(XmlReader.Create(file, settings));
				}
			}
			catch(Exception e)
			{
				Debug.Log(e.Message);
			}
		}
	}

	/// <summary>
	/// Overwrites the file with the whole list; errors are logged, not thrown.
	/// </summary>
	public void Save()
	{
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<FarmAssistant>));
			using (FileStream file = File.Create(Application.persistentDataPath + "/assistances.mg"))
			{
				serializer.Serialize(file, assistances);
			}
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	[Serializable]
	public class FarmAssistant
	{
		public string name="";
		public bool isActive;
	}
}
