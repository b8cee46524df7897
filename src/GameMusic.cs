/*
 * Plays the attached AudioSource at the music volume read from GameSettings, and reapplies that
 * volume whenever GameSettings raises its change event.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = GameSettings.GetInstance().GetMusicValue();
        audioSource.Play();
    }

    private void OnEnable()
    {
        // This is paired with the unsubscribe in OnDisable, so only enabled instances react to
        // settings changes.
        GameSettings.OnGameSettingsChanged += GameSettingsChanged;
    }

    private void OnDisable()
    {
        GameSettings.OnGameSettingsChanged -= GameSettingsChanged;
    }

    private void GameSettingsChanged()
    {
        audioSource.volume = GameSettings.GetInstance().GetMusicValue();
    }
}
