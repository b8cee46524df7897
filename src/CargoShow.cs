/*
 * Shows how full the tool is. With cargoElements set, only the model matching the first cargo
 * product is shown, optionally stretched in height by the fill percent. Without them, a share of
 * showElements proportional to the fill percent is switched on. It resyncs on enable and whenever
 * the capacity-change event names this same tool.
 */
using System.Collections.Generic;
using UnityEngine;


public class CargoShow : MonoBehaviour {
	public GameObject[] showElements;
	public CargoShowElement[] cargoElements;
    public float height = 0.5f;

	[System.Serializable]
	
	public class CargoShowElement{
		public GameObject gameObject;
		public FarmProduct product;
        public bool scale = true;
	}
    
    private FieldTool tool;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        EventsManager.OnVehicleCapacityChange += OnCapacityUpdate;
        tool = gameObject.GetComponent<FieldTool>();

        UpdateCargo();
    }

    private void OnDisable()
    {
        EventsManager.OnVehicleCapacityChange -= OnCapacityUpdate;
    }

    private void OnCapacityUpdate(FarmEquipment equipment)
    {
        if (tool == equipment)
            UpdateCargo();
    }

    private void UpdateCargo()
    {
        if (cargoElements.Length > 0)
        {

            List<CargoProduct> cargo = tool.GetCargo();

            // Everything is hidden first so a change of product leaves no stale model visible.
            foreach (CargoShowElement element in cargoElements)
            {
                element.gameObject.SetActive(false);
            }

            if (cargo.Count > 0)
            {
                // Only the first cargo entry is displayed; other products in the cargo show
                // nothing.
                CargoProduct mainCargo = cargo[0];
                if (mainCargo != null)
                {
                    foreach (CargoShowElement element in cargoElements)
                    {
                        if (element.product == mainCargo.farmProdut)
                        {
                            if (element.scale)
                            {
                                // Mathf.Lerp clamps the percent to 0–100: at 0 the height is
                                // -0.01, and at 50 with height 0.5 it is 0.245.
                                float scaleX = Mathf.Lerp(-0.01f, height, tool.GetCapacityPercent() / 100f);
                                element.gameObject.transform.localScale = new Vector3(element.gameObject.transform.localScale.x, scaleX, element.gameObject.transform.localScale.z);
                            }
                            element.gameObject.SetActive(true);
                            break;
                        }
                        else element.gameObject.SetActive(false);
                    }
                }
            }


        }
        else
        {

            // Rounds up, so any non-zero fill lights at least one element: 4 elements at 30% gives
            // ceil(1.2) = 2, while 0% shows none.
            int value = Mathf.CeilToInt(Mathf.Lerp(0, showElements.Length, tool.GetCapacityPercent() / 100f));
            for (int i = 0; i < showElements.Length; i++)
            {
                if (i < value)
                {
                    showElements[i].SetActive(true);
                }
                else
                {
                    showElements[i].SetActive(false);
                }
            }
        }
    }
}
