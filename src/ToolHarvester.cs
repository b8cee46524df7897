/*
 * Harvests stage 4 plants whose type appears in currentPlantTypes. Grass is harvested with nothing
 * added to cargo. Other crops add their quantity, multiplied by 1.5 and rounded up when
 * fertilized, to the connected parent if it has room. When it does not, an AI vehicle with the
 * AIAutoCrop upgrade stores the crop in cropContainer. If the upgrade is off or the container has
 * no room, the tool is deactivated and the AI stopped, and with the upgrade off a crop-full
 * notification is sent. A player vehicle instead triggers tutorial 8 and the tool is deactivated.
 */
using UnityEngine;

public class ToolHarvester : Tool
{
    public Plant.PlantTypes[] currentPlantTypes;

    public FarmBuilding cropContainer;

    // Update is called once per frame
    void Update()
    {

    }

    public override void TriggerPlantEnter(Plant plant)
    {
        if (equipment.isActive)
        {
            foreach (Plant.PlantTypes plantType in currentPlantTypes)
            {
                if (plant.currentData.plantType == plantType && plant.currentData.plantStage == 4)
                {
                    if (plant.currentData.plantType == Plant.PlantTypes.GRASS)
                    {
                        plant.HarvestPlant();
                    }
                    else
                    {
                        int quantity = plant.currentData.quantity;
                        if (plant.currentData.isFertilized)
                        {
                            // For example, quantity 11 when fertilized becomes CeilToInt(16.5) =
                            // 17.
                            quantity = Mathf.CeilToInt(quantity * 1.5f);
                        }
                        // Room is measured by weight, so 17 units of a product with weight 2 need
                        // GetCurrentCapacity to return at least 34. connectedParent must be set
                        // here, because it is used without a null check.
                        if (equipment.connectedParent.GetCurrentCapacity() >= (quantity * plant.product.weight))
                        {
                            equipment.connectedParent.AddCargo(plant.product, quantity);
                            plant.HarvestPlant();
                        }
                        else
                        {
                            // Without a FieldTool, a full cargo leaves the plant unharvested and
                            // does nothing else.
                            if (this.tool != null)
                            {
                                // The cast requires connectedParent to be a Vehicle.
                                if (((Vehicle)equipment.connectedParent).isAIController)
                                {
                                    FarmBuildingUpgrade upgrade = FarmBuildingUpgrade.GetUpgrade("AIAutoCrop");
                                    if (upgrade.IsActive())
                                    {
                                        // This test is strictly greater, unlike the
                                        // greater-or-equal test on the vehicle's own capacity.
                                        if (cropContainer.GetAvaiableCapacity() > (quantity * plant.product.weight))
                                        {
                                            BuildingProduct bp = cropContainer.GetProduct(plant.product);
                                            // The crop goes straight into the building's stored
                                            // amount, not through AddCargo.
                                            bp.amount += quantity;
                                            plant.HarvestPlant();
                                        } else
                                        {
                                            tool.Deactivate();
                                            ((Vehicle)equipment.connectedParent).StopAI();
                                        }
                                    } else
                                    {
                                        MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.AI_CROPFULL);
                                        tool.Deactivate();
                                        ((Vehicle)equipment.connectedParent).StopAI();
                                    }
                                    
                                }
                                else
                                {
                                    TutorialManager.GetInstance().TriggerTutorial(8);
                                    this.tool.Deactivate();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
