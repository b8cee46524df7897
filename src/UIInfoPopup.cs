using UnityEngine;

/// <summary>
/// script for info popup
/// </summary>
public class UIInfoPopup : MonoBehaviour {

	/// <summary>
	/// Store pages for the rate button. Values set in the inspector override these defaults.
	/// </summary>
	public string rateUrlIOS = "https://itunes.apple.com/us/app/apple-store/id000000000?mt=8";
	public string rateUrlAndroid = "https://play.google.com/store/apps/details?id=com.example.android.farmingpro";

	public void OpenDevPage()
	{
		Application.OpenURL ("http://studio.example");
	}

	public void OpenHomePage()
	{
		Application.OpenURL ("http://farmingpro.studio.example");
	}

	public void OpenRate()
	{
		Application.OpenURL (rateUrlAndroid);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
