using UnityEngine;

/// <summary>
/// Shows each tutorial step once; found by the scene object name "TutorialManager".
/// </summary>
public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Panel of each step, indexed by step number; steps without a panel stay empty.
	/// </summary>
	public GameObject[] steps;

	private static TutorialManager _instance = null;

	public static TutorialManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = GameObject.Find("TutorialManager").GetComponent<TutorialManager>();
		}
		return _instance;
	}

	/// <summary>
	/// A step already shown is remembered in PlayerPrefs and never shown again.
	/// </summary>
	public void TriggerTutorial(int step)
	{
		if(PlayerPrefs.HasKey("tutorial_" + step))
		{
			return;
		}
		PlayerPrefs.SetInt("tutorial_" + step, 1);
		PlayerPrefs.Save();

		if(step < steps.Length && steps[step] != null)
		{
			steps[step].SetActive(true);
		}
	}
}
