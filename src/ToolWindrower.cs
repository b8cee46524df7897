/*
 * Windrows stage 5 grass reported by the tool's collider while the equipment is active.
 * drawPosition falls back to the tool's own transform when unset, and isDrawing and drawTimer are
 * set for each windrowed tile.
 */
using UnityEngine;

public class ToolWindrower : Tool
{
    public Material mat;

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

    void Update()
    {

    }

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            if (plant.currentData.plantStage == 5 && plant.currentData.plantType == Plant.PlantTypes.GRASS)
            {
                isDrawing = true;
                drawTimer = 0.5f;
                plant.WindrowPlant();
            }
        }
    }
}
