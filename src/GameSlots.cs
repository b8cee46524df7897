/*
 * Keeps a list of save slots stored as XML in gameslots.mg under the persistent data path.
 * PlayerPrefs holds a running slot counter and flags for visible numbers 1 and 2. The constructor
 * loads the list, and CreateSlot and RemoveSlot change it, each rewriting the whole file through
 * SaveSlots.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;
using System;

public class GameSlots
{
    [System.Serializable]
    public class GameSlot
    {
        public string createTime = string.Empty; //create game time
        public int slotNumber; //number of slot
        public int visibleSlotNumber; //visible number of slot
        public float modifyTime; //last modify of slot
        public float playTime; //how long user play    

        public int coins;
    }

    public List<GameSlot> currentSlots = new List<GameSlot>();

    public GameSlots()
    {      
        if (File.Exists(Application.persistentDataPath + "/gameslots.mg"))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<GameSlot>));
            using (FileStream file = File.Open(Application.persistentDataPath + "/gameslots.mg", FileMode.Open))
            {
                try
                {
                    // If the file holds XML that cannot be read as a slot list, the exception is
                    // swallowed and the list stays empty.
                    currentSlots = (List<GameSlot>)serializer.Deserialize(file);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
    }

    public List<GameSlot> GetSlots()
    {
        return currentSlots;
    }

    public int GetSlotsCounter()
    {
        if (PlayerPrefs.HasKey("gameslots_counter"))
        {
            return PlayerPrefs.GetInt("gameslots_counter");
        }
        // The first call stores 0, so the key exists from then on.
        PlayerPrefs.SetInt("gameslots_counter", 0);
        return 0;
    }

    public GameSlot CreateSlot()
    {
        DateTime now = DateTime.Now;
        
        GameSlot newSlot = new GameSlot();
        newSlot.createTime = now.ToString("yyyy-MM-dd HH:mm");
        // The counter only grows: with a stored counter of 4 the new slot gets 5 and 5 is written
        // back, so numbers freed by RemoveSlot are not reused.
        newSlot.slotNumber = GetSlotsCounter() + 1;
        newSlot.coins = 999999999;

        // The visible number is the first free one of 1 and 2. A slot made while both flags exist
        // gets 3, which is not stored as a key, so several slots can share it.
        if (!PlayerPrefs.HasKey("gameslots_num_1"))
        {
            PlayerPrefs.SetInt("gameslots_num_1", 1);
            newSlot.visibleSlotNumber = 1;
        }
        else if (!PlayerPrefs.HasKey("gameslots_num_2"))
        {
            PlayerPrefs.SetInt("gameslots_num_2", 1);
            newSlot.visibleSlotNumber = 2;
        }
        else
        {
            newSlot.visibleSlotNumber = 3;
        }        

        PlayerPrefs.SetInt("gameslots_counter", newSlot.slotNumber);
        currentSlots.Add(newSlot);
        SaveSlots();
        return newSlot;
    }

    public void LoadSlot()
    {

    }

    public void SaveSlots()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(List<GameSlot>));
        FileStream file = File.Create(Application.persistentDataPath + "/gameslots.mg");
        serializer.Serialize(file, currentSlots);
        file.Close();
    }

    public void RemoveSlot(GameSlot slot)
    {
        PlayerPrefs.DeleteKey("gameslots_num_" + slot.visibleSlotNumber.ToString());
        // List.Remove matches by reference, so the slot must be an object taken from currentSlots.
        // Deleting its flag frees that visible number, so the next CreateSlot can take it again.
        currentSlots.Remove(slot);
        SaveSlots();
    }

}
