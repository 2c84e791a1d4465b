/*
 * Keeps the background and sound-effect volumes in static fields, so the levels carry across scene
 * loads for the rest of the run. Start applies the background level to the music source and hides
 * the options panel. Slider callbacks then update the levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsSaver : MonoBehaviour
{
    [Tooltip("Put the object with the BGM here")]
    public GameObject bgAudio;
    private AudioSource bgAudioSR;
    public static float backGroundSoundLevel = 0.5f;
    public static float sfxSoundLevel = 0.5f;
    public GameObject optionsPanel;

    private void Start()
    {
        bgAudioSR = bgAudio.GetComponent<AudioSource>();
        bgAudioSR.volume = backGroundSoundLevel;

        if (optionsPanel != null)
        {
            optionsPanel.SetActive(false);
        }
    }

    public void backGroundMusic(float soundLevel)
    {
        // Slider changes are ignored while the options panel is hidden. optionsPanel must be set
        // for this call, even though Start accepts it being null.
        if (optionsPanel.activeSelf)
        {
            backGroundSoundLevel = soundLevel;
            bgAudioSR.volume = backGroundSoundLevel;
        }
    }

    public void sfxMusic(float soundLevel)
    {
            // Only the stored value changes; other objects read sfxSoundLevel themselves to apply
            // it.
            sfxSoundLevel = soundLevel;
    }
}
