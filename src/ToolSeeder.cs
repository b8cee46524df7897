/*
 * Sows empty stage 0 tiles from seed held in the equipment's cargo. The first entry with stock
 * picks the plant type by the seed product's name. The tile is then seeded, its quantity is set to
 * the seed's production, and the seed's consumption is deducted. An entry that reaches zero or
 * below is removed. Once the cargo is empty, an AI vehicle with the AIAutoSeeds upgrade refills
 * 100 of the last seed from aiTakeBuilding. Otherwise the tool is deactivated, and an attached
 * vehicle also has its AI stopped and gets a notification. currentPlantType and lastUsedSeed carry
 * over between calls, so the refill uses the seed last planted.
 */
using UnityEngine;

public class ToolSeeder : Tool
{
    public FarmBuilding aiTakeBuilding;

    public Transform drawPosition;
    public float drawSize = 15;
    bool isDrawing = false;
    float drawTimer = 1f;
    float drawTime = 0.5f;
    Plant.PlantTypes currentPlantType;
    FarmProduct lastUsedSeed;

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
            if (plant.currentData.plantStage == 0 && plant.currentData.plantType == Plant.PlantTypes.NOTHING)
            {
                CargoProduct product = null;
                // The first cargo entry with stock seeds the tile; an empty entry before it
                // deactivates the tool.
                foreach (CargoProduct cargoProduct in equipment.cargo)
                {
                    if (cargoProduct.amount > 0)
                    {
                        // A seed name not listed leaves currentPlantType at its previous value, so
                        // the tile gets the last recognised type.
                        switch (cargoProduct.farmProdut.name)
                        {
                            case "CornSeed":
                                currentPlantType = Plant.PlantTypes.CORN;
                                break;
                            case "WheatSeed":
                                currentPlantType = Plant.PlantTypes.WHEAT;
                                break;
                            case "RapeSeed":
                                currentPlantType = Plant.PlantTypes.RAPE;
                                break;
                            case "GrassSeed":
                                currentPlantType = Plant.PlantTypes.GRASS;
                                break;
                        }
                        isDrawing = true;
                        drawTimer = drawTime;
                        plant.SetPlant(currentPlantType);
                        plant.SeedPlant();
                        // The tile's quantity comes from the seed product's production value.
                        plant.currentData.quantity = cargoProduct.farmProdut.production;
                        lastUsedSeed = cargoProduct.farmProdut;
                        // The amount can go negative. With amount 3 and consumption 5 it becomes
                        // -2, and the zero-or-below check then removes the entry.
                        cargoProduct.amount -= cargoProduct.farmProdut.consumption;
                        product = cargoProduct;
                        // Raised after each deduction, so capacity listeners follow the cargo.
                        EventsManager.GetInstance().VehicleCapacityChanged(equipment);
                        break;
                    }
                    else
                    {
                        equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                    }
                }
                // Removal happens after the loop so the list is not modified while enumerated, and
                // before the empty check, so running out refills or stops on this tile.
                if (product != null && product.amount <= 0)
                {
                    equipment.cargo.Remove(product);
                }
                // The isActive test means nothing more happens once the equipment has been
                // switched off.
                if (equipment.cargo.Count == 0 && equipment.isActive)
                {
                    // A non-null parent that is not a Vehicle makes this cast throw.
                    Vehicle v = (Vehicle)equipment.connectedParent;
                    if (v != null)
                    {
                        if (v.isAIController)
                        {
                            FarmBuildingUpgrade upgrade = FarmBuildingUpgrade.GetUpgrade("AIAutoSeeds");
                            if (upgrade.IsActive())
                            {
                                // Refilling needs a source building and a seed type recognised on
                                // an earlier tile.
                                if (aiTakeBuilding != null && currentPlantType != Plant.PlantTypes.NOTHING)
                                {
                                    BuildingProduct bp = aiTakeBuilding.GetProduct(lastUsedSeed);
                                    // The test is strictly greater. With exactly 100 seed in the
                                    // building the AI stops, and with 101 it takes 100 and leaves
                                    // 1.
                                    if (bp.amount > 100)
                                    {
                                        v.AddCargo(lastUsedSeed, 100);
                                        bp.amount = bp.amount - 100;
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
                                // Tutorial 18 is triggered for AI vehicles without the upgrade and
                                // for player vehicles, not when the building runs dry.
                                TutorialManager.GetInstance().TriggerTutorial(18);
                            }
                        } else
                        {
                            v.StopAI();
                            // A player vehicle gets NO_SEEDS instead of the AI notification, and
                            // StopAI is called on it as well.
                            MGNotifications.GetInstance().SendNotification(MGNotifications.NotificationTypes.NO_SEEDS);
                            equipment.SendAction(FarmVehicleAction.FarmBuildingActions.DEACTIVATE);
                            TutorialManager.GetInstance().TriggerTutorial(18);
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
