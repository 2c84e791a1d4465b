/*
 * Plays one clip at a time on this object's AudioSource, chosen by index into soundEffects or by
 * the Sounds enum, where Repulsion maps to index 6. Assigning a new clip and calling Play cuts off
 * whatever was playing.
 */
using UnityEngine;

public class PlaySoundEffects : MonoBehaviour
{
    [Tooltip("Put the sounds that needed to be played here")]
    public AudioClip[] soundEffects;
    [HideInInspector]
    public AudioSource audioSR;

    //Named sound slots
    public enum Sounds
    {
        Repulsion = 6
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSR = GetComponent<AudioSource>();
    }

    public void PlaySound(int soundFile)
    {
        audioSR.clip = soundEffects[soundFile];
        audioSR.Play();
    }

    public void PlaySound(Sounds sound)
    {
        PlaySound((int)sound);
    }
}
