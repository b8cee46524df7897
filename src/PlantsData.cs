/*
 * Collects the Plant components under one field's plant object and hands each PlantData of that
 * field to the Plant whose child index matches, linking the two in both directions. Seeding and
 * harvest reports from those plants are passed on to currentField when one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlantsData : MonoBehaviour
{  
    public Field currentField;
    
    public List<Plant> plants = new List<Plant>();

    Camera _mainCamera;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            plants.Add(transform.GetChild(i).GetComponent<Plant>());
        }

        _mainCamera = Camera.main;
    }

    public void SetPlants(List<Field.PlantData> plantData)
    {       
        foreach (Field.PlantData p in plantData)
        {
            // p.index must be below the number of child plants, or this list lookup throws.
            p.currentPlant = plants[p.index];
            plants[p.index].SetPlantData(p);
        }
    }

    public void PlantSeeded(Field.PlantData plant)
    {      
        if (currentField != null)
            currentField.PlantSeeded(plant);
        else {
        }
    }

    public void PlantHarvested(Field.PlantData plant)
    {
        if (currentField != null)
            currentField.PlantHarvested(plant);
    }
}
