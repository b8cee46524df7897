/*
 * Fertilizes planted tiles in stages 0 to 3 that are not yet fertilized, using one dose of the
 * first Pesticide or Manure entry in stock in the equipment cargo. An entry at zero or below is
 * removed. An empty cargo then either refills one consumption's worth of productToUse from
 * aiTakeBuilding, for an AI vehicle with the AIAutoSeeds upgrade, or deactivates the tool and
 * stops the vehicle's AI.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToolSprayer : Tool
{
    public FarmProduct productToUse;
    public FarmBuilding aiTakeBuilding;

    public Transform drawPosition;
    public float drawSize = 15;
    bool isDrawing = false;
    float drawTimer = 1f;
    float drawTime = 0.5f;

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
            CargoProduct product = null;
            // Stage 4 and later tiles, empty tiles and tiles already fertilized are skipped.
            if ((plant.currentData.plantStage >= 0 && plant.currentData.plantStage < 4) && plant.currentData.plantType != Plant.PlantTypes.NOTHING && !plant.currentData.isFertilized)
            {
                // The first entry of Pesticide or Manure in stock is consumed, and the tile is
                // fertilized once.
                foreach (CargoProduct cargoProduct in equipment.cargo)
                {
                    // Entries with other names are passed over without deactivating the tool. When
                    // both products are present, cargo order decides which is used.
                    if (cargoProduct.amount > 0 && cargoProduct.farmProdut.name == "Pesticide")
                    {
                        cargoProduct.amount -= cargoProduct.farmProdut.consumption;
                        product = cargoProduct;
                        EventsManager.GetInstance().VehicleCapacityChanged(equipment);
                        break;
                    }
                    if (cargoProduct.amount > 0 && cargoProduct.farmProdut.name == "Manure")
                    {
                        cargoProduct.amount -= cargoProduct.farmProdut.consumption;
                        product = cargoProduct;
                        EventsManager.GetInstance().VehicleCapacityChanged(equipment);
                        break;
                    }
                }
                // With no dose taken, the plant stays unfertilized and can be sprayed on a later
                // pass.
                if (product != null)
                {
                    plant.FertilizePlant();
                }
                // An emptied product is dropped before the empty check, so running out refills or
                // stops on this tile.
                if (product != null && product.amount <= 0)
                {
                    equipment.cargo.Remove(product);
                }

                if (equipment.cargo.Count == 0 && equipment.isActive)
                {
                    Vehicle v = (Vehicle)equipment.connectedParent;
                    if (v != null)
                    {
                        if (v.isAIController)
                        {
                            // The refill depends on the same upgrade the seeder uses.
                            FarmBuildingUpgrade upgrade = FarmBuildingUpgrade.GetUpgrade("AIAutoSeeds");
                            if (upgrade.IsActive())
                            {
                                if (aiTakeBuilding != null)
                                {
                                    BuildingProduct bp = aiTakeBuilding.GetProduct(productToUse);
                                    // The test is strictly greater. With consumption 5 and 20 in
                                    // the building, refills happen at 20, 15 and 10, leaving 5,
                                    // and the next empty cargo stops the AI.
                                    if (bp.amount > productToUse.consumption)
                                    {
                                        // Each refill covers a single dose, so the cargo empties
                                        // and refills again on the next sprayed tile.
                                        v.AddCargo(productToUse, productToUse.consumption);
                                        bp.amount = bp.amount - productToUse.consumption;
                                    } else
                                    {
                                        v.StopAI();
                                        equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                                        MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.AI_NOSEED);
                                    }
                                } else
                                {
                                    v.StopAI();
                                    equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                                    MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.AI_NOSEED);
                                }
                            } else
                            {
                                v.StopAI();
                                equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                                MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.AI_NOSEED);
                            }
                            
                        } else
                        {
                            // A player vehicle is stopped and the tool deactivated, without any
                            // notification.
                            v.StopAI();
                            equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                        }
                    }
                    else
                    {
                        equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                    }
                }
            }
        }
    }
}
