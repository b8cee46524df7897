using UnityEngine;

/// <summary>
/// Lazily created singleton, not tied to a scene. Values run from 0 to 1 and are kept in
/// PlayerPrefs for every slot.
/// </summary>
public class GameSettings
{
	public delegate void GameSettingsChanged();
	public static event GameSettingsChanged OnGameSettingsChanged;

	private static GameSettings _instance;

	public static GameSettings GetInstance()
	{
		if(_instance==null)
		{
			_instance=new GameSettings();
		}
		return _instance;
	}

	public float GetSoundValue()
	{
		return PlayerPrefs.GetFloat("settings_sound",1f);
	}

	public void SetSoundValue(float value)
	{
		SetValue("settings_sound",value);
	}

	public float GetMusicValue()
	{
		return PlayerPrefs.GetFloat("settings_music",1f);
	}

	public void SetMusicValue(float value)
	{
		SetValue("settings_music",value);
	}

	public float GetSensitvityValue()
	{
		return PlayerPrefs.GetFloat("settings_sensitivity",0.5f);
	}

	public void SetSensitvityValue(float value)
	{
		SetValue("settings_sensitivity",value);
	}

	private void SetValue(string key,float value)
	{
		PlayerPrefs.SetFloat(key,Mathf.Clamp01(value));
		PlayerPrefs.Save();
		if(OnGameSettingsChanged!=null)
		{
			OnGameSettingsChanged();
		}
	}
}
