/*
 * Plays the door open or close clip as a one-shot on this object's AudioSource, so overlapping
 * plays don't cut each other off.
 */
using UnityEngine;

public class DoorSound : MonoBehaviour {

    public AudioClip doorOpenSound;
    public AudioClip doorCloseSound;

    public void OpenDoor()
    {
        GetComponent<AudioSource>().PlayOneShot(doorOpenSound);
    }

    public void CloseDoor()
    {
        GetComponent<AudioSource>().PlayOneShot(doorCloseSound);
    }
}
