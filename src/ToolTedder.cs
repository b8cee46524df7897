/*
 * Clears cut crops whose quantity matches an exact value and counts them: grass at 18 in stage 7,
 * and wheat at 11, corn at 12 or rape at 6 in stage 5. Each time the count reaches quantity,
 * Tedder asks lastPlant to take the per-tile amount times fieldTadderRange. lastPlant is set from
 * a separate ToolTedderCollider through TriggerTedderPlantEnter, so one collider picks the tiles
 * to clear and the other the tile that receives the pile.
 */
using UnityEngine;

public class ToolTedder : Tool
{
    public int quantity = 4;
    public int fieldTadderRange = 3;
    public int currentQuantity;
    Plant lastPlant;
    Plant.PlantTypes lastPlantType;

    public Transform drawPosition;
    public float drawSize = 15;
    bool isDrawing = false;
    float drawTimer = 0.5f;

    void Start()
    {
        if (drawPosition == null)
        {
            drawPosition = transform;
        }
    }

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            // Tiles holding any other quantity are left alone.
            if (plant.currentData.plantStage == 7 && plant.currentData.plantType == Plant.PlantTypes.GRASS && plant.currentData.quantity == 18)
            {
                lastPlantType = plant.currentData.plantType;
                plant.ClearPlant();
                // The counter is shared by all crop types, so mixed tiles count together and the
                // last type decides the amount.
                currentQuantity += 1;
                // With quantity 4 and range 3, the fourth grass tile resets the count and calls
                // TedderPlant(54, GRASS).
                if (currentQuantity >= quantity)
                {
                    currentQuantity = 0;
                    Tedder();
                    drawTimer = 0.5f;
                }
            }
            if (plant.currentData.plantStage == 5 && plant.currentData.plantType == Plant.PlantTypes.WHEAT && plant.currentData.quantity == 11)
            {
                lastPlantType = plant.currentData.plantType;
                plant.ClearPlant();
                currentQuantity += 1;
                if (currentQuantity >= quantity)
                {
                    currentQuantity = 0;
                    Tedder();
                    drawTimer = 0.5f;
                }
            }
            if (plant.currentData.plantStage == 5 && plant.currentData.plantType == Plant.PlantTypes.CORN && plant.currentData.quantity == 12)
            {
                lastPlantType = plant.currentData.plantType;
                plant.ClearPlant();
                currentQuantity += 1;
                if (currentQuantity >= quantity)
                {
                    currentQuantity = 0;
                    Tedder();
                    drawTimer = 0.5f;
                }
            }
            if (plant.currentData.plantStage == 5 && plant.currentData.plantType == Plant.PlantTypes.RAPE && plant.currentData.quantity == 6)
            {
                lastPlantType = plant.currentData.plantType;
                plant.ClearPlant();
                currentQuantity += 1;
                if (currentQuantity >= quantity)
                {
                    currentQuantity = 0;
                    Tedder();
                    drawTimer = 0.5f;
                }
            }
        }
    }

    public void TriggerTedderPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            // Each entry replaces lastPlant, so the most recently touched tile receives the next
            // pile.
            lastPlant = plant;
            isDrawing = true;
            drawTimer = 0.5f;
        }
    }

    void Tedder()
    {
        // Without a recorded tile the counted tiles stay cleared and nothing is placed.
        if (lastPlant != null)
        {
            if (lastPlantType == Plant.PlantTypes.GRASS)
            {
                lastPlant.TedderPlant(18 * fieldTadderRange, lastPlantType);
            } else
            if (lastPlantType == Plant.PlantTypes.WHEAT)
            {
                lastPlant.TedderPlant(11 * fieldTadderRange, lastPlantType);
            } else
            if (lastPlantType == Plant.PlantTypes.CORN)
            {
                lastPlant.TedderPlant(12 * fieldTadderRange, lastPlantType);
            } else
            {
                // Rape and any other type fall through to the 6-per-tile amount.
                lastPlant.TedderPlant(6 * fieldTadderRange, lastPlantType);
            }
        }
    }
}
