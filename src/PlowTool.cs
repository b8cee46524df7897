/*
 * Plows each plant its collider reports while the equipment is active. With restrict set, it plows
 * only tiles that hold a crop past stage 0.
 */
using UnityEngine;

public class PlowTool : Tool
{
    public bool restrict;

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            if (restrict)
            {
                if (plant.currentData.plantType != Plant.PlantTypes.NOTHING && plant.currentData.plantStage > 0)
                {
                    plant.PlowPlant();
                }
            } else
            {
                plant.PlowPlant();
            }
            
        }
    }
}
