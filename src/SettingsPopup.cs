/*
 * Settings popup whose sound, music and sensitivity sliders are loaded from GameSettings in Awake.
 * Each slider is written back through its setter when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// script for settings popup
/// </summary>
public class SettingsPopup : MonoBehaviour {

	public Slider soundSlider;
	public Slider musicSlider;
	public Slider sensitivitySlider;


	// Use this for initialization
	void Awake () {

		// The values are read only once, at Awake, so later changes made elsewhere are not
		// reflected on the sliders.
		soundSlider.value = GameSettings.GetInstance ().GetSoundValue ();
		musicSlider.value = GameSettings.GetInstance ().GetMusicValue ();
		sensitivitySlider.value = GameSettings.GetInstance ().GetSensitvityValue ();
		
	}

	public void SoundChanged()
	{
		GameSettings.GetInstance ().SetSoundValue (soundSlider.value);
	}

	public void MusicChanged()
	{
		GameSettings.GetInstance ().SetMusicValue (musicSlider.value);
	}

	public void SensitivityChanged()
	{
		GameSettings.GetInstance ().SetSensitvityValue (sensitivitySlider.value);
	}

}
