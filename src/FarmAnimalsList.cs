/*
 * Asset holding an editable array of FarmAnimal references.
 */
using UnityEngine;

public class FarmAnimalsList : ScriptableObject
{
	public FarmAnimal[] animals;
}
