/*
 * Asset holding an editable array of FarmBuilding references.
 */
using UnityEngine;

public class BuildingList : ScriptableObject
{
	public FarmBuilding[] buildings;
}
