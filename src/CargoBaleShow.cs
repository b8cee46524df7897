/*
 * Keeps bale models on the vehicle in step with the tool's cargo and registers each one with the
 * BaleLoader so the loader can animate it. Enabling subscribes to the capacity-change event and
 * runs a first sync, and each later event resyncs through UpdateCargo, which adds or destroys hay
 * and straw models. AddBale appends a single bale directly. balesGO and loader.balesCargo are kept
 * paired: each model added or destroyed here is added to or removed from both.
 */
using System.Collections.Generic;
using UnityEngine;

public class CargoBaleShow : MonoBehaviour {

	public BaleLoader loader;
	/// <summary>
	/// Every bale model this component spawned, both kinds together, in spawn order.
	/// </summary>
	private List<GameObject> balesGO = new List<GameObject>();
	public Transform[] showElements;
	public FarmProduct hayBale;
	public FarmProduct strawBale;
    private FieldTool tool;
	
	private void OnEnable(){
		EventsManager.OnVehicleCapacityChange += OnCapacityUpdate;
        // Fetched before UpdateCargo, which reads the cargo through it.
        tool = gameObject.GetComponent<FieldTool>();
		UpdateCargo();
	}
	private void OnDisable(){
		EventsManager.OnVehicleCapacityChange -= OnCapacityUpdate;
	}

	/// <summary>
	/// Ignores which equipment raised the event and resyncs only while this tool is hitched to the
	/// player's active vehicle.
	/// </summary>
	private void OnCapacityUpdate(FarmEquipment equipment){
        if(tool.connectedVehicle == Player.GetInstance().activeVehicle)
            UpdateCargo();
	}

	/// <summary>
	/// Alternates between the first two show points by list count, so at least two are needed; with
	/// 3 bales already shown, the fourth goes to point 1. Its load entry starts idle with the same
	/// slot number.
	/// </summary>
	public void AddBale(FarmProduct product){
		int idx = balesGO.Count;
		GameObject newBale;

		if (product == hayBale) {
			newBale = Instantiate (Plants.GetInstance ().grassBaleObject, showElements [idx % 2].position, showElements [idx % 2].rotation);
		} else {
			newBale = Instantiate (Plants.GetInstance ().baleObject, showElements [idx % 2].position, showElements [idx % 2].rotation);
		}

        newBale.transform.parent = showElements[idx%2];
		balesGO.Add (newBale);


		BaleLoader.BaleLoad newBaleLoad = new BaleLoader.BaleLoad();
		newBaleLoad.bale = newBale.GetComponent<Bale>();
		newBaleLoad.isActive = false;
		newBaleLoad.isLoaded = false;
		newBaleLoad.isLoading = false;
		newBaleLoad.isMoving = false;
		newBaleLoad.currentPosition = idx%2;


        loader.balesCargo.Add(newBaleLoad);
	}
	
	/// <summary>
	/// Grows or shrinks balesGO to match the bale amount in cargo. Hay and straw share one list, so
	/// each amount is compared with the shown bales of its own kind; a kind gone from cargo shows none.
	/// </summary>
	private void UpdateCargo(){
		// towary w ciezarowce
		
		List<CargoProduct> cargo = tool.GetCargo();
		// Counts the new bales added in this call across both kinds, so straw placement carries on
		// after hay's; it restarts at point 0 on each call.
		int idx = 0;
		foreach(CargoProduct c in cargo)
		{
			// A separate list from FindAll, so later removals from balesGO do not shift its
			// indices.
			List<GameObject> shown = balesGO.FindAll(b => b.GetComponent<Bale>().farmProduct == c.farmProdut);
			
			if(c.farmProdut == hayBale){
				if(c.amount>shown.Count){
					// currentPosition continues alternating from the whole list's count: with 3
					// bales already shown, two new bales get slots 1 and 0.
					int before = balesGO.Count;
					
					// idx advances once per new bale and wraps round the show points.
					for(int i = shown.Count; i<c.amount; i++){
						GameObject newBale = Instantiate(Plants.GetInstance().grassBaleObject,showElements[idx % showElements.Length].position,showElements[idx % showElements.Length].rotation);
						newBale.transform.parent = showElements[idx % showElements.Length];
						balesGO.Add(newBale);

                        BaleLoader.BaleLoad newBaleLoad = new BaleLoader.BaleLoad();
                        newBaleLoad.bale = newBale.GetComponent<Bale>();
                        newBaleLoad.isActive = false;
                        newBaleLoad.isLoaded = false;
                        newBaleLoad.isLoading = false;
                        newBaleLoad.isMoving = false;
                        newBaleLoad.currentPosition = before++ % 2;


                        loader.balesCargo.Add(newBaleLoad);

						idx++;
					}
				}else{
					int last = shown.Count;
					// Destroys from the end down to c.amount so earlier indices stay valid while
					// removing; the loader forgets each destroyed bale.
					for(int i = last ; i>c.amount ; i--){
						// The Bale component is read before Destroy, which Unity defers to the end
						// of the frame, so the reference is still usable here.
						loader.balesCargo.RemoveAll(l => l.bale == shown[i - 1].GetComponent<Bale>());
						Destroy(shown[i - 1]);
						balesGO.Remove(shown[i - 1]);
					}
				}
			}


			if(c.farmProdut == strawBale){
				if(c.amount>shown.Count){
					int before = balesGO.Count;
					for(int i = shown.Count; i<c.amount; i++){
						GameObject newBale = Instantiate(Plants.GetInstance().baleObject,showElements[idx % showElements.Length].position,showElements[idx % showElements.Length].rotation);
						newBale.transform.parent = showElements[idx % showElements.Length];
						balesGO.Add(newBale);


                        BaleLoader.BaleLoad newBaleLoad = new BaleLoader.BaleLoad();
                        newBaleLoad.bale = newBale.GetComponent<Bale>();
                        newBaleLoad.isActive = false;
                        newBaleLoad.isLoaded = false;
                        newBaleLoad.isLoading = false;
                        newBaleLoad.isMoving = false;
                        newBaleLoad.currentPosition = before++ % 2;


                        loader.balesCargo.Add(newBaleLoad);

						idx++;
					}
				}else{
					int last = shown.Count;
					// Same shrink rule as hay; an amount of zero destroys every shown straw bale.
					for(int i = last ; i>c.amount ; i--){
						loader.balesCargo.RemoveAll(l => l.bale == shown[i - 1].GetComponent<Bale>());
						Destroy(shown[i - 1]);
						balesGO.Remove(shown[i - 1]);
					}
				}
			}


		}

		// Bales of a kind that left the cargo go the same way.
		foreach(GameObject b in balesGO.FindAll(g => !cargo.Exists(c => c.farmProdut == g.GetComponent<Bale>().farmProduct))){
			loader.balesCargo.RemoveAll(l => l.bale == b.GetComponent<Bale>());
			Destroy(b);
			balesGO.Remove(b);
		}
		
	}
}
