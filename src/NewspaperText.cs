/*
 * Asset holding a newspaper text, a linked building upgrade and an active flag.
 */
using UnityEngine;

public class NewspaperText : ScriptableObject {


		[TextArea(3,10)]
		public string text;
		public FarmBuildingUpgrade upgrade;
		public bool isActive;
}
