using UnityEngine;

public class SFXSoundLevel : MonoBehaviour
{
    private AudioSource audioSR;
    
    // Start is called before the first frame update
    void Start()
    {
        audioSR = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Volume is polled every frame, so slider changes apply immediately.
        audioSR.volume = SettingsSaver.sfxSoundLevel;
    }
}
