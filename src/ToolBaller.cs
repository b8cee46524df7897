/*
 * Gathers ripe grass (stage 7) and stage 5 wheat, corn or rape into a running quantity, and grows
 * a visible bale from it. TriggerPlantEnter adds plant quantities to tmpCapacity and fixes
 * baleType and the maximum for the first plant. Update reads the same fields. It spawns a bale
 * once tmpCapacity reaches 1, slides the bale from the spawn point toward the end point as the
 * quantity grows, and releases it under physics at the maximum. Once a bale exists, only plants of
 * the same type add to it.
 */
using UnityEngine;

public class ToolBaller : Tool {
    private bool hasBale = false;
    public Plant.PlantTypes baleType = Plant.PlantTypes.WHEAT;
    public GameObject bale;
    public Transform baleSpawnPosition;
    public Transform baleEndPosition;
    private int tmpCapacity = 0;
    private int tmpMaxCapacityGrass = 1622;
    private int tmpMaxCapacityWheat = 2400;
    private int currentMaxCapacity = 1622;

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            // A plant that is not grass can only join a bale already started with its own type.
            if (plant.currentData.plantStage == 7)
            {
                if (plant.currentData.plantType == Plant.PlantTypes.GRASS && !hasBale)
                {
                    //ball grass
                    baleType = Plant.PlantTypes.GRASS;
                    currentMaxCapacity = tmpMaxCapacityGrass;
                    tmpCapacity += plant.currentData.quantity;
                    plant.BalerPlant();
                }
                else if (hasBale && baleType == plant.currentData.plantType)
                {
                    tmpCapacity += plant.currentData.quantity;
                    plant.BalerPlant();
                }
            }

            if (plant.currentData.plantStage == 5)
            {
                // Before a bale exists only wheat, corn or rape start one here, and each sets the
                // 2400 maximum.
                if (!hasBale)
                {
                    if (plant.currentData.plantType == Plant.PlantTypes.WHEAT || plant.currentData.plantType == Plant.PlantTypes.CORN || plant.currentData.plantType == Plant.PlantTypes.RAPE)
                    {
                        //ball wheat
                        baleType = plant.currentData.plantType;
                        currentMaxCapacity = tmpMaxCapacityWheat;
                        tmpCapacity += plant.currentData.quantity;
                        plant.ClearPlant();
                    }
                }
                else if (hasBale && baleType == plant.currentData.plantType)
                {
                    if (plant.currentData.plantType == Plant.PlantTypes.WHEAT || plant.currentData.plantType == Plant.PlantTypes.CORN || plant.currentData.plantType == Plant.PlantTypes.RAPE)
                    {
                        tmpCapacity += plant.currentData.quantity;
                        plant.ClearPlant();
                    }
                }
            }
        }
    }

    private void Update()
    {
        if (equipment.isActive)
        {
            if (tmpCapacity >= 1 && !hasBale)
            {
                if (baleType == Plant.PlantTypes.GRASS)
                {
                    // Grass uses its own bale prefab, and every other type uses the general one.
                    bale = Instantiate(Plants.GetInstance().grassBaleObject, baleSpawnPosition.position, baleSpawnPosition.rotation);
                }
                else
                {
                    bale = Instantiate(Plants.GetInstance().baleObject, baleSpawnPosition.position, baleSpawnPosition.rotation);
                }
                // The bale is parented so it travels with the tool while it grows.
                bale.transform.parent = gameObject.transform;
                hasBale = true;
            }

            if (hasBale)
            {
                // The fraction is (tmpCapacity - 1) / max. For grass at tmpCapacity 812 that is
                // 811 / 1622 = 0.5, so the bale sits halfway. Lerp clamps the fraction at 1.
                bale.transform.position = Vector3.Lerp(baleSpawnPosition.position, baleEndPosition.position, (tmpCapacity - 1f) / currentMaxCapacity);
            }

            // On release, tmpCapacity returns to 0, so any amount above the maximum does not carry
            // into the next bale.
            if (hasBale && tmpCapacity >= currentMaxCapacity)
            {
                hasBale = false;
                tmpCapacity = 0;
                bale.GetComponent<Rigidbody>().isKinematic = false;
                bale.GetComponent<Rigidbody>().useGravity = true;
                bale.GetComponent<Bale>().isActive = true;
                // Unparenting leaves the finished bale in the world as the tool drives on.
                bale.transform.parent = null;
            }
        }
    }
}
