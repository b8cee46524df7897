/*
 * Acts as the scene-wide singleton that owns one pool of plant renderers, its child objects, and
 * moves that pool onto whichever visible field is nearest the main camera. Fields report becoming
 * visible or hidden through Show and Hide. The nearest field becomes currentField, the pool and
 * waypoints move to it, and every PlantData of that field is redrawn. UpdateRender maps a
 * PlantData's type and stage to a material or a hidden renderer. The class also holds the brushes,
 * products and draw material that Plant uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Plants : MonoBehaviour
{
    public Transform waypoints;
    public Renderer[] plantsRenderer;
    public Field currentField;
    public List<Field> visibleFields = new List<Field>();

    public FarmProduct corn;
    public FarmProduct wheat;
    public FarmProduct rape;
    public FarmProduct grass;

    public Texture2D tedderBrush;
    public Texture2D tedderGrassBrush;
    public Texture2D windrowBrush;
    public Texture2D windrowGrassBrush;
    public Texture2D harvestBrush;
    public Texture2D harvestGrassBrush;
    public Texture2D seedBrush;
    public Texture2D emptyBrush;
    public Texture2D plowedBrush;
    public Texture2D manuredBrush;
    public Texture2D growBrush;
    public Texture2D growGrassBrush;
    public Texture2D fertilizeBrush;

    public GameObject baleObject;
    public GameObject grassBaleObject;


    public Material[] cornMats;
    public Material[] wheetMats;
    public Material[] rapeMats;
    public Material[] grassMats;

    public Material mat1;
    public Material mat2;
    public Material mat3;
    public Material mat4;
    public Material drawMaterial;

    Camera _mainCamera;

    private static Plants _instance = null;
    public static Plants GetInstance()
    {
        // The component is found once through the GameObject named Plants and cached, so later
        // calls reuse it.
        if (_instance == null)
        {
            _instance = GameObject.Find("Plants").GetComponent<Plants>();
        }
        return _instance;
    }


    void Awake()
    {
        // Renderers are stored in child order, so a PlantData index is also the child index of its
        // renderer; an index past the child count falls outside this array.
        plantsRenderer = new Renderer[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            plantsRenderer[i] = transform.GetChild(i).GetComponent<Renderer>();
        }
        _mainCamera = Camera.main;
    }


    private void OnDrawGizmos()
    {
        Gizmos.color = UnityEngine.Color.black;
        for (int i = 0; i < transform.childCount; i++)
        {        
           Gizmos.DrawCube(transform.GetChild(i).transform.position, Vector3.one * 0.67f);
        }
    }

    public FarmProduct GetProductByType(Plant.PlantTypes type)
    {
        switch(type)
        {
            case Plant.PlantTypes.CORN:
                return corn;
            case Plant.PlantTypes.WHEAT:
                return wheat;
            case Plant.PlantTypes.RAPE:
                return rape;
            case Plant.PlantTypes.GRASS:
                return grass;
            default:
                // NOTHING and any other value fall back to corn.
                return corn;
        }
    }


    public bool Show(Field field)
    {
        // A field already in the list is not added again, so repeated Show calls create no
        // duplicates.
        if (!visibleFields.Contains(field))
        {
            visibleFields.Add(field);
        }
        Field nearestField = GetNearestField();
        // The field is matched to the nearest one by name, not by reference.
        if (nearestField.name == field.name)
        {
            field.isActive = true;
            // The waypoints take the field's x and z but keep their own height.
            waypoints.position = new Vector3(field.gameObject.transform.position.x, waypoints.position.y, field.gameObject.transform.position.z);
            transform.position = field.gameObject.transform.position;
            currentField = field;
            SetPlants(field.allPlants, currentField.plants);
            return true;
        }

        // A visible field that is not the nearest is marked inactive, and the pool stays where it
        // is.
        field.isActive = false;
        return false;
    }

    public void Hide(Field field)
    {
        if (visibleFields.Contains(field))
        {
            field.isActive = false;
            visibleFields.Remove(field);
        }
        // After removal the nearest remaining field takes the pool. With no visible fields left,
        // nearestField is null, nothing moves, and currentField keeps its last value.
        Field nearestField = GetNearestField();
        if (nearestField != null)
        {
            nearestField.isActive = true;
            waypoints.position = new Vector3(nearestField.gameObject.transform.position.x, waypoints.position.y, nearestField.gameObject.transform.position.z);
            transform.position = nearestField.gameObject.transform.position;
            currentField = nearestField;
            SetPlants(nearestField.allPlants, currentField.plants);
        }
    }

    Field GetNearestField()
    {        
        Field nearestField = null;
        float distance = 0;
        foreach(Field f in visibleFields)
        {
            // A distance of 0 marks that no field has been taken yet. Without a main camera it
            // stays 0, so each field in turn replaces the last and the final listed field is
            // returned. For example, distances 12, 5 and 8 keep the first field, then switch to
            // the second, and 8 does not beat 5. An empty list returns null.
            if(distance == 0)
            {
                nearestField = f;
                if(_mainCamera != null)
                {
                    distance = Vector3.Distance(_mainCamera.transform.position, f.gameObject.transform.position);
                }
            }
            else if(_mainCamera != null)
            {
                float newDistance = Vector3.Distance(_mainCamera.transform.position, f.gameObject.transform.position);
                if(newDistance < distance)
                {
                    distance = newDistance;
                    nearestField = f;
                }
            }
        }
        return nearestField;
    }

    public void SetPlants(List<Field.PlantData> plantData, PlantsData plantsData)
    {
        foreach(Field.PlantData p in plantData)
        {
            UpdateRender(p.index, p, plantsData);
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

    public void UpdateRender(int index, Field.PlantData data, PlantsData plantsData)
    {
        // Calls from a PlantsData whose field is not the current one are dropped, because the
        // renderer pool shows only the current field.
        if(plantsData.currentField != currentField)
        {
            return;
        }
        // For NOTHING the switch leaves this array of five empty entries in place.
        Material[] currentMats = new Material[5];
        switch (data.plantType)
        {
            case Plant.PlantTypes.CORN:
                currentMats = cornMats;
                break;
            case Plant.PlantTypes.WHEAT:
                currentMats = wheetMats;
                break;
            case Plant.PlantTypes.RAPE:
                currentMats = rapeMats;
                break;
            case Plant.PlantTypes.GRASS:
                currentMats = grassMats;
                break;
        }
        // Stages 1 to 4 use materials 0 to 3 of the type's array. Stage 5 uses material 4 for
        // crops and hides grass. Stages 0, 6 and 7 hide the renderer, and any other stage leaves
        // it unchanged.
        switch (data.plantStage)
        {
            case 0:
                plantsRenderer[index].enabled = false;
                break;
            case 1:
                plantsRenderer[index].enabled = true;
                plantsRenderer[index].material = currentMats[0];
                break;
            case 2:
                plantsRenderer[index].enabled = true;
                plantsRenderer[index].material = currentMats[1];              
                break;
            case 3:
                plantsRenderer[index].enabled = true;
                plantsRenderer[index].material = currentMats[2];
                break;
            case 4:
                plantsRenderer[index].enabled = true;
                plantsRenderer[index].material = currentMats[3];
                break;
            case 5:
                if (data.plantType != Plant.PlantTypes.GRASS)
                {
                    plantsRenderer[index].enabled = true;
                    plantsRenderer[index].material = currentMats[4];
                }
                else
                {
                    plantsRenderer[index].enabled = false;
                }
                break;
            case 6:
                plantsRenderer[index].enabled = false;
                break;
            case 7:
                plantsRenderer[index].enabled = false; 
                break;
        }
    }


}
