/*
 * Base for vehicles and attached equipment that form a tree through connectedChildren; subclasses
 * supply Init, Activate, Deactivate and the extra save hooks. Actions, UI actions, checkboxes,
 * effects and HasCapacity walk the whole tree recursively. Cargo lookups, weight sums and
 * CanPickup look only at this equipment and its direct children. Cargo is a list of product stacks
 * whose weight is weight times amount, measured against each vehicleObject.capacity, and the
 * methods that change it raise VehicleCapacityChanged. UpdateSaveData copies the transform and own
 * cargo into vd, and SetSaveData restores cargo from it.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class FarmEquipment : MonoBehaviour
{
	/// <summary>
	/// Serializable so Unity can store and edit it in the inspector; pairs a slot kind with the
	/// equipment placed there.
	/// </summary>
	[System.Serializable]
	public class VehicleSlot{
		public FarmEquipment.VehicleSlotType slotType;
		public FarmEquipment equipment;
	}

	public enum VehicleSlotType{
		FRONT,
		BACK,
		FRONT_HARVESTER
	}

	[HideInInspector]
	public VehicleData vd;

	public bool isActive;
	/// <summary>
	/// The cargo methods read only these direct children's own cargo and capacity, never
	/// grandchildren.
	/// </summary>
	public List<FarmEquipment> connectedChildren = new List<FarmEquipment>();
	public List<CargoProduct> cargo = new List<CargoProduct>();

	[HideInInspector]
	public int currentCapacity;

	[HideInInspector]
	public bool needUpdate;

	public FarmVehicle vehicleObject;
	public FarmEquipment connectedParent;
	public VehicleEffects effectsScript;
	public abstract void Init ();
	public abstract void Activate ();
	public abstract void Deactivate ();

	public Checkboxes checkboxes;

	[System.Serializable]
	public class VehicleData{

		public string id = string.Empty;
		public string path = string.Empty;
		public float position_x;
		public float position_y;
		public float position_z;
		public float rotation_x;
		public float rotation_y;
		public float rotation_z;
		public float rotation_w;
		public int currentFuel;
		public CargoProductSave[] products;

		public Vector3 getPosition(){
			return new Vector3 (position_x, position_y, position_z);
		}

		public Quaternion getRotation(){
			return new Quaternion (rotation_x, rotation_y, rotation_z, rotation_w);
		}
	}

	/// <summary>
	/// Registration comes first, then UpdateSaveData builds vd before the subclass Init runs, so
	/// Init can rely on vd existing. vehicleObject must already be assigned, because UpdateSaveData
	/// reads it.
	/// </summary>
	void Awake(){
		VehiclesManager.GetInstance ().Set (this);
		needUpdate = true;
		UpdateSaveData ();
		Init ();
	}

	/// <summary>
	/// Searches only this equipment's own vehicleObject.actions and returns the first match, or
	/// null; children are not searched.
	/// </summary>
	public FarmVehicleAction GetAction (FarmVehicleAction.FarmBuildingActions action){
		foreach (FarmVehicleAction a in vehicleObject.actions) {
			if (a.action == action) {
				return a;
			}
		}
		return null;
	}

	/// <summary>
	/// Depth-first: own actions first, then each child's full list, so a child's subtree comes
	/// before the next sibling. Duplicates are kept.
	/// </summary>
	public List<FarmVehicleAction> GetActions(){
		List<FarmVehicleAction> actions = new List<FarmVehicleAction> ();

		foreach (FarmVehicleAction a in vehicleObject.actions) {
			actions.Add (a);
		}

		foreach (FarmEquipment child in connectedChildren) {
			foreach (FarmVehicleAction a in child.GetActions()) {
				actions.Add (a);
			}
		}
		return actions;
	}

	public List<FarmVehicleAction> GetUIActions(){
		List<FarmVehicleAction> actions = new List<FarmVehicleAction> ();

		foreach (FarmVehicleAction a in vehicleObject.uiActions) {
			actions.Add (a);
		}

		foreach (FarmEquipment child in connectedChildren) {
			foreach (FarmVehicleAction a in child.GetUIActions()) {
				actions.Add (a);
			}
		}
		return actions;
	}

	/// <summary>
	/// Actions found only on children are ignored, because GetAction does not search them.
	/// </summary>
	public void SendAction(FarmVehicleAction.FarmBuildingActions action){
		FarmVehicleAction a = GetAction (action);
		if (a != null) {
			SendAction (a);
		}
	}

	/// <summary>
	/// ACTIVATE and DEACTIVATE call the subclass hooks on this equipment only; every action, those
	/// two included, then starts effects down the whole tree.
	/// </summary>
	public void SendAction(FarmVehicleAction action){
		switch(action.action){
		case FarmVehicleAction.FarmBuildingActions.ACTIVATE:
			Activate ();
			break;

		case FarmVehicleAction.FarmBuildingActions.DEACTIVATE:
			Deactivate ();
			break;
		}

		StartEffect (action);
	}

	/// <summary>
	/// The local list shadows the field, hence this.checkboxes. Unity's bool conversion skips a
	/// missing or destroyed component.
	/// </summary>
	public List<Checkboxes> GetCheckboxes(){
		List<Checkboxes> checkboxes = new List<Checkboxes> ();

		if (this.checkboxes) {
			checkboxes.Add (this.checkboxes);
		}

		foreach (FarmEquipment child in connectedChildren) {
			foreach (Checkboxes c in child.GetCheckboxes()) {
				checkboxes.Add (c);
			}
		}

		return checkboxes;
	}

	/// <summary>
	/// Equipment without an effects script still passes the action on to its children.
	/// </summary>
	public void StartEffect(FarmVehicleAction action){
		if (effectsScript != null) {
			effectsScript.StartEffect (action);
		}

		foreach (FarmEquipment child in connectedChildren) {
			child.StartEffect (action);
		}
	}

	public void StopEffect(FarmVehicleAction action){
		if (effectsScript != null) {
			effectsScript.StopEffect (action);
		}

		foreach (FarmEquipment child in connectedChildren) {
			child.StopEffect (action);
		}
	}
		
	/// <summary>
	/// Matches by product reference. With includeChildren, only direct children's own cargo lists
	/// are checked.
	/// </summary>
	public bool HasCargo(FarmProduct product, bool includeChildren = true){
		foreach (CargoProduct cargoProduct in cargo) {
			if (cargoProduct.farmProdut == product) {
				return true;
			}
		}
		if (includeChildren) {
			foreach (FarmEquipment child in connectedChildren) {
				foreach (CargoProduct cargoProduct in child.cargo) {
					if (cargoProduct.farmProdut == product) {
						return true;
					}
				}
			}
		}

		return false;
	}

	public List<CargoProduct> GetCargo(){
		return cargo;
	}

	/// <summary>
	/// Collects direct children's cargo only; this equipment's own cargo list is not added.
	/// </summary>
	public List<CargoProduct> GetCargoAll(){
		List<CargoProduct> list = new List<CargoProduct> ();
		foreach (FarmEquipment child in connectedChildren) {
			List<CargoProduct> childC = child.GetCargo ();
			foreach (CargoProduct cp in childC) {
				list.Add (cp);
			}
		}

		return list;
	}

	/// <summary>
	/// Returns the first match, own cargo before children's in child order, or null. The result is
	/// the live list entry, so changing its amount changes the stored cargo.
	/// </summary>
	public CargoProduct GetCargo(FarmProduct product){
		foreach(CargoProduct cargoProduct in cargo){
			if(cargoProduct.farmProdut == product){
				return cargoProduct;
			}
		}

		foreach (FarmEquipment child in connectedChildren) {
			foreach(CargoProduct cargoProduct in child.cargo){
				if(cargoProduct.farmProdut == product){
					return cargoProduct;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Takes up to amount units from the first matching stack and returns the count taken. Example:
	/// a stack of 5 with amount 8 returns 5 and drops the emptied entry; with amount 3 it returns 3
	/// and leaves 2. Returns 0 and raises no event when nothing matches.
	/// </summary>
	public int RemoveCargo(FarmProduct product, int amount){
		needUpdate = true;
		CargoProduct cp = null;

		int removedNum = 0;

		cp = GetCargo (product);
		if (cp != null) {
			if (cp.amount <= amount) {
				removedNum = cp.amount;

				cp.amount -= removedNum;
				RemoveFromCargo (cp);
			} else {
				removedNum = amount;
				cp.amount -= removedNum;
			}
			EventsManager.GetInstance ().VehicleCapacityChanged (this);
			foreach (FarmEquipment child in connectedChildren) {
				EventsManager.GetInstance ().VehicleCapacityChanged (child);
			}
		}
		return removedNum;
	}

	/// <summary>
	/// If the entry is not in this list, each child is asked in turn, so the entry is removed
	/// wherever it lives in the tree.
	/// </summary>
	private void RemoveFromCargo(CargoProduct cargoProduct){
		if (cargo.Contains (cargoProduct)) {
			cargo.Remove (cargoProduct);
		} else {
			foreach (FarmEquipment child in connectedChildren) {
				child.RemoveFromCargo (cargoProduct);
			}
		}
	}

	/// <summary>
	/// maxCapacity is in weight units. Unlike GetCargo, these loops keep the last matching entry
	/// rather than the first.
	/// </summary>
	public int RemoveAllCargo(FarmProduct product, int maxCapacity){
		needUpdate = true;
		CargoProduct cp = null;
		int removedNum = 0;

		if (HasCargo (product)) {
			foreach (CargoProduct cargoProduct in cargo) {
				if (cargoProduct.farmProdut == product) {
					cp = cargoProduct;
				}
			}
			if (cp == null) {
				foreach (FarmEquipment child in connectedChildren) {
					foreach (CargoProduct cargoProduct in child.cargo) {
						if (cargoProduct.farmProdut == product) {
							cp = cargoProduct;
						}
					}
				}
			}
		}

		if (cp != null) {
			// If the entire stack weighs no more than maxCapacity, all of it is taken; otherwise
			// only as many units as fit.
			if (cp.amount*cp.farmProdut.weight <= maxCapacity) {
				removedNum = cp.amount;
				RemoveFromCargo (cp);
				foreach (FarmEquipment child in connectedChildren) {
					child.cargo.Remove (cp);
				}
			} else {
				// The division is integer, so rounding never changes the result: 10 / 3 gives 3.
				removedNum = Mathf.RoundToInt (maxCapacity / cp.farmProdut.weight);
				cp.amount -= removedNum;
			}
			EventsManager.GetInstance ().VehicleCapacityChanged (this);
			foreach (FarmEquipment child in connectedChildren) {
				EventsManager.GetInstance ().VehicleCapacityChanged (child);
			}
		}
		return removedNum;
	}

	public void AddCargo(FarmProduct product, int amount){

		// A vehicle that can carry at least one unit takes all of it itself; otherwise the first
		// child with capacity takes it.
		if (vehicleObject.capacity >= product.weight) {
			needUpdate = true;
			// Same-product stacks merge into one entry. The check above compares capacity with one
			// unit's weight, not with free space, so callers must limit amount themselves.
			foreach (CargoProduct cargoProduct in cargo) {
				if (cargoProduct.farmProdut == product) {
					cargoProduct.amount += amount;
					EventsManager.GetInstance ().VehicleCapacityChanged (this);
					return;
				}
			}

			CargoProduct cp = new CargoProduct ();
			cp.farmProdut = product;
			cp.amount = amount;
			cargo.Add (cp);
			EventsManager.GetInstance ().VehicleCapacityChanged (this);
		} else {
			// Example: a vehicle with capacity 0 hands the whole amount to its first child that
			// has capacity; if no child has any, nothing is added and no event fires.
			foreach (FarmEquipment child in connectedChildren) {
				if (child.HasCapacity ()) {
					child.AddCargo (product, amount);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Used weight as a rounded percentage of total capacity. Example: max 200 and used 50 give 100
	/// / (200 / 50) = 25. Returns 0 when either value is 0, which also avoids dividing by zero.
	/// </summary>
	public int GetCapacityPercent(){
		if (GetCapacity () > 0 && GetMaxCapacity () > 0) {
			return Mathf.RoundToInt (100f / ((float)GetMaxCapacity () / GetCapacity ()));
		}
		return 0;
	}

	/// <summary>
	/// Any nonzero own capacity counts, even when full; otherwise true only if some descendant has
	/// nonzero capacity.
	/// </summary>
	public bool HasCapacity(){
		if (vehicleObject.capacity == 0) {
			foreach (FarmEquipment child in connectedChildren) {
				if (child.HasCapacity ()) {
					return true;
				}
			}
		} else {
			return true;
		}
		return false; 
	}

	/// <summary>
	/// Free weight, clamped at zero: max 100 and used 120 give 0.
	/// </summary>
	public int GetCurrentCapacity(){
		int result = GetMaxCapacity () - GetCapacity ();
		if (result < 0)
			result = 0;
		return result;
	}

	/// <summary>
	/// Used weight, summed as weight times amount per stack over own and direct children's cargo.
	/// </summary>
	public int GetCapacity(){
		int c = 0;
		foreach (CargoProduct cargoProduct in cargo) {
			c += cargoProduct.farmProdut.weight * cargoProduct.amount;
		}
		foreach (FarmEquipment child in connectedChildren) {
			foreach (CargoProduct cargoProduct in child.cargo) {
				c += cargoProduct.farmProdut.weight * cargoProduct.amount;
			}
		}

		return c;
	}

	/// <summary>
	/// Own capacity plus each direct child's; grandchildren are not counted.
	/// </summary>
	public int GetMaxCapacity(){
		int c = 0;

		c += vehicleObject.capacity;

		foreach (FarmEquipment child in connectedChildren) {
			c += child.vehicleObject.capacity;
		}

		return c;
	}

	public bool CanPickup(FarmProduct product){
		foreach(FarmProduct prod in vehicleObject.canPickUp){
			if (prod == product) {
				return true;
			}
		}

		foreach (FarmEquipment child in connectedChildren) {
			foreach (FarmProduct prod in child.vehicleObject.canPickUp) {
				if (prod == product) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Saved products replace the existing cargo.
	/// </summary>
	public void SetSaveData(){
		if (vd != null) {
			// Subclass data is restored before cargo. Products are loaded from Resources by their
			// stored path; when vd.products is null the current cargo is kept.
			SetChildSaveData(vd);
			if (vd.products != null) {
				cargo.Clear ();
				foreach (CargoProductSave cpd in vd.products) {
					CargoProduct cp = new CargoProduct ();
					cp.amount = cpd.amount;
					cp.farmProdut = (FarmProduct)Resources.Load (cpd.path);
					cargo.Add (cp);
				}
				EventsManager.GetInstance ().VehicleCapacityChanged (this);
			}
		}
	}

	/// <summary>
	/// Overwrites vd from the current transform and this equipment's own cargo; children's cargo is
	/// not written here.
	/// </summary>
	public void UpdateSaveData(){
		if (vd == null) {
			vd = new VehicleData ();
		}

		vd.path = vehicleObject.resourcesPath;
		vd.id = vehicleObject.name;

		vd.position_x = transform.position.x;
		vd.position_y = transform.position.y;
		vd.position_z = transform.position.z;

		vd.rotation_x = transform.rotation.x;
		vd.rotation_y = transform.rotation.y;
		vd.rotation_z = transform.rotation.z;
		vd.rotation_w = transform.rotation.w;

		if (cargo.Count > 0) {
			vd.products = new CargoProductSave[cargo.Count];

			int index = 0;
			foreach (CargoProduct cp in cargo) {
				vd.products [index] = cp.getSaveData ();
				index++;
			}
		}else{
			// An empty array rather than null is stored, so loading this data clears cargo instead
			// of keeping it.
			vd.products = new CargoProductSave[0];
		}

		UpdateChildSaveData (vd);
	}

	public abstract void UpdateChildSaveData (VehicleData vd);
	public abstract void SetChildSaveData (VehicleData vd);
}
