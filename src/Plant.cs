/*
 * Drives one plant cell of a field: it holds that cell's Field.PlantData and changes its stage,
 * type, time and quantity for each farm action. Each change is shown in two ways. UpdateRender
 * passes the data to the Plants singleton, which sets the material on the shared renderer with the
 * same index. Draw paints a brush texture onto the field's render texture under the plant. Seeding
 * and harvests are also reported up through the parent PlantsData to its current Field, and most
 * actions set needUpdate or needTextureUpdate on that field.
 */
using UnityEngine;
using System;

public class Plant : MonoBehaviour
{
    public enum PlantTypes
    {
        NOTHING = 0,
        CORN = 1,
        WHEAT = 2,
        RAPE = 3,
        GRASS = 4
    }

    public Field.PlantData currentData;
    public FarmProduct product;

    public int index;
    PlantsData plants;
    public Material[] cornMats;
    public Material[] wheetMats;
    public Material[] rapeMats;
    public Material[] grassMats;

    public Material mat1;
    public Material mat2;
    public Material mat3;
    public Material mat4;

    float size = 9f;

    public void Awake()
    {		
        // The Plant must be a direct child of a PlantsData object, because every action goes
        // through this reference.
        plants = transform.parent.GetComponent<PlantsData>();
    }

    //Setting plant
    public void SetPlantData(Field.PlantData data)
    {
        product = Plants.GetInstance().GetProductByType(data.plantType);
        currentData = data;
        UpdateRender();
    }

    //Advance plant stage
    public void SetStage(int stageNum)
    {
        currentData.plantStage = stageNum;
        // Only stage 4 paints the field; other stages just store the number, and the renderer is
        // not refreshed here.
        if (stageNum == 4)
        {
            if(currentData.plantType == PlantTypes.GRASS)
            {
                Draw(Plants.GetInstance().growGrassBrush);
            }
            else
            {
                Draw(Plants.GetInstance().plowedBrush);
            }
        }
    }

    public void SetPlant(PlantTypes plantType)
    {
        //if on plant place nothing
        if (currentData.plantType == PlantTypes.NOTHING)
        {
            currentData.plantType = plantType;
            product = Plants.GetInstance().GetProductByType(plantType);

            // plantTime is stored as seconds since the Unix epoch in UTC, the same way BalerPlant
            // stores it.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            double timestamp = (DateTime.UtcNow - startTime).TotalSeconds;
            currentData.plantTime = timestamp;
            plants.PlantSeeded(currentData);
            
        }
    }

    public void PlowPlant()
    {
        currentData.plantStage = 0;
        currentData.plantTime = 0;
        currentData.plantType = PlantTypes.NOTHING;
        currentData.quantity = 1;
        currentData.isFertilized = false;
        // The reset data is reported through PlantHarvested before the renderer is hidden for
        // stage 0.
        plants.PlantHarvested(currentData);
        UpdateRender();
        Draw(Plants.GetInstance().plowedBrush);
        plants.currentField.needUpdate = true;

    }

    public void SeedPlant()
    {
        plants.currentField.needUpdate = true;
        plants.currentField.needTextureUpdate = true;
        Draw(Plants.GetInstance().seedBrush);
    }

    public void WindrowPlant()
    {
        currentData.plantStage = 7; //empty stage
        currentData.plantTime = 0;
        Draw(Plants.GetInstance().windrowBrush);
        plants.currentField.needUpdate = true;
        plants.currentField.needTextureUpdate = true;
    }

    public void TedderPlant(int quantity, PlantTypes plantType)
    {
        currentData.quantity = quantity;
        currentData.plantStage = 7; //empty stage
        currentData.plantTime = 0;
        currentData.plantType = plantType;
        // Type and quantity are overwritten with the caller's values. Grass is then painted with
        // the windrow brush and other crops with the grow brush.
        if(plantType == PlantTypes.GRASS)
        {
            Draw(Plants.GetInstance().windrowBrush);
        }
        else
        {
            Draw(Plants.GetInstance().growBrush);
        }
        
        plants.currentField.needUpdate = true;
        plants.currentField.needTextureUpdate = true;
    }


    public void HarvestPlant()
    {       
        // Stage 5 keeps a non-grass crop visible with its fifth material and hides grass, as
        // Plants.UpdateRender maps it.
        currentData.plantStage = 5;
        currentData.plantTime = 0;
        plants.PlantHarvested(currentData);
        UpdateRender();
        if (currentData.plantType == PlantTypes.GRASS)
        {
            Draw(Plants.GetInstance().harvestGrassBrush);  
        }
        else
        {
            Draw(Plants.GetInstance().growBrush);
            plants.currentField.needTextureUpdate = true;
        }

        plants.currentField.needUpdate = true;
    }

    public void BalerPlant()
    {
        // Stage 0 hides the renderer, and a fresh timestamp restarts plantTime, unlike the other
        // resets, which set it to 0.
        currentData.plantStage = 0;
        DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        double timestamp = (DateTime.UtcNow - startTime).TotalSeconds;
        currentData.plantTime = timestamp;
        UpdateRender();
        Draw(Plants.GetInstance().seedBrush);
        plants.currentField.needUpdate = true;
    }

    public void ClearPlant(bool draw = true)
    {
        currentData.plantStage = 6;
        currentData.plantTime = 0;
        currentData.plantType = PlantTypes.NOTHING;
        currentData.quantity = 1;
        currentData.isFertilized = false;
        UpdateRender();
        // Passing false resets the data and renderer without painting the field texture.
        if (draw)
        {
            Draw(Plants.GetInstance().emptyBrush);
        }
        plants.currentField.needUpdate = true;
    }

    public void FertilizePlant()
    {
        currentData.isFertilized = true;
        Draw(Plants.GetInstance().fertilizeBrush);      
        plants.currentField.needUpdate = true;
    }

    public void Draw(Texture2D texture)
    {
        // The ray points straight down from the plant along its local up axis and uses the first
        // collider hit; anything not tagged Field is ignored.
        Ray ray = new Ray(transform.position, transform.up * -1);

        RaycastHit hit;       
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.CompareTag("Field"))
            {
                Field field = hit.collider.GetComponent<Field>();
                field.needTextureUpdate = true;
                Vector3 pixelUV = hit.collider.transform.InverseTransformPoint(hit.point);
                pixelUV.x *= field.texture.width;
                pixelUV.y *= field.texture.height;
                // Graphics.DrawTexture writes into the active render texture, so the field's
                // texture must be made active first.
                RenderTexture.active = field.texture;
                Vector2 pixelUV2 = hit.textureCoord;
                // textureCoord has its origin at the bottom left, while the pixel matrix below
                // puts y = 0 at the top, so y is flipped. On a 512 by 512 texture, a coordinate of
                // (0.25, 0.75) becomes (128, 128), and the size 9 brush covers 123.5 to 132.5 on
                // each axis.
                pixelUV2.y = 1f - pixelUV2.y;
                pixelUV2.x *= field.texture.width;
                pixelUV2.y *= field.texture.height;
                GL.PushMatrix();
                GL.LoadPixelMatrix(0, field.texture.width, field.texture.height, 0);
                Plants.GetInstance().drawMaterial.SetTexture("_MainTex", texture);  
                Graphics.DrawTexture(new Rect(pixelUV2.x - size / 2, pixelUV2.y - size / 2, size, size), texture, Plants.GetInstance().drawMaterial);
                GL.PopMatrix();
            }
        }
    }

    public void UpdateRender()
    {
        // Plants ignores this call unless this plant's PlantsData belongs to the field Plants is
        // currently showing.
        Plants.GetInstance().UpdateRender(index, currentData, plants);
    }


}
