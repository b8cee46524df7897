/*
 * Loads cut material into the connected parent's cargo. Stage 5 grass goes in as the plant's own
 * product, stage 7 grass as hay, and stage 5 wheat, corn or rape as straw. TriggerPlantEnter
 * filters by stage and type and passes matches to LoaderAction. LoaderAction adds the plant's
 * quantity, clears the plant and paints its tile with the empty brush. With no parent connected
 * nothing is loaded and the plant stays as it is.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolGrassLoader : Tool
{
    int grassProduction = 18;
    int strawProduction = 18;
    public FarmProduct straw;
    public FarmProduct hay;
    Plant lastPlant;

    public Transform drawPosition;
    public float drawSize = 5;
    bool isDrawing = false;
    float drawTimer = 0.5f;
    HashSet<Plant> loadedPlants = new HashSet<Plant>();
    void Start()
    {
        // Falls back to the tool's own transform when no draw position is assigned.
        if (drawPosition == null)
        {
            drawPosition = transform;
        }
    }

    void Update()
    {
        
    }

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            // Grass passes at stage 5 or 7. Other crops pass only at stage 5.
            if (plant.currentData.plantStage == 7 || plant.currentData.plantStage == 5)
            {
                if (plant.currentData.plantType == Plant.PlantTypes.GRASS)
                {
                    LoaderAction(plant);
                } else
                {
                    if (plant.currentData.plantStage == 5 && (plant.currentData.plantType == Plant.PlantTypes.CORN || plant.currentData.plantType == Plant.PlantTypes.RAPE || plant.currentData.plantType == Plant.PlantTypes.WHEAT))
                    {
                        LoaderAction(plant);
                    }
                }
            }
        }
    }

    public void LoaderAction(Plant plant)
    {
        // LoaderAction is public and checks isActive again, so a direct caller is also ignored
        // while the equipment is off.
        if (equipment.isActive)
        {
            if (plant.currentData.plantStage == 5 && plant.currentData.plantType == Plant.PlantTypes.GRASS)
            {
                if (equipment.connectedParent != null)
                {
                    equipment.connectedParent.AddCargo(plant.product, plant.currentData.quantity);
                    plant.ClearPlant(false);
                    // Painting the empty brush marks the tile as cleared on the field.
                    plant.Draw(Plants.GetInstance().emptyBrush);
                }
            }

            if (plant.currentData.plantStage == 7 && plant.currentData.plantType == Plant.PlantTypes.GRASS)
            {
                if (equipment.connectedParent != null)
                {
                    equipment.connectedParent.AddCargo(hay, plant.currentData.quantity);
                    plant.ClearPlant(false);
                    plant.Draw(Plants.GetInstance().emptyBrush);
                }
            }

            if (plant.currentData.plantStage == 5)
            {
                if (plant.currentData.plantType == Plant.PlantTypes.CORN || plant.currentData.plantType == Plant.PlantTypes.RAPE || plant.currentData.plantType == Plant.PlantTypes.WHEAT)
                {
                    if (equipment.connectedParent != null)
                    {
                        equipment.connectedParent.AddCargo(straw, plant.currentData.quantity);
                        plant.ClearPlant(false);
                        plant.Draw(Plants.GetInstance().emptyBrush);
                    }
                }
            }
        }
    }
}
