/*
 * Opens the configured URL through Application.OpenURL when the object is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OpenURL : MonoBehaviour, IPointerClickHandler {

	public string URL;

	public void OnPointerClick(PointerEventData data)
	{
		Application.OpenURL (URL);
	}
}
