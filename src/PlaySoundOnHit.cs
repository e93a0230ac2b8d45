/*
 * Plays soundToPlay when a collider on a myLayerMask layer enters the trigger, at a volume scaled
 * by the hit sounds still counted across all instances.
 */
using UnityEngine;

public class PlaySoundOnHit : MonoBehaviour {

    public AudioClip soundToPlay;

    public LayerMask myLayerMask;
    AudioSource aSource;
    public bool playSoundOnHit = true;

    /// <summary>
    /// Shared by all instances, while myHitCount holds this instance's share. If two hits are
    /// counted, a new one raises the count to 3 and plays at volume 1/3.
    /// </summary>
    private static int hitCount = 0;
    private int myHitCount = 0;

	// Use this for initialization
	void Start () {

        aSource = GetComponent<AudioSource>();

	}
	
    private void OnTriggerEnter(Collider other)
    {
        int obj_Layer = 1 << other.gameObject.layer;
        if ((myLayerMask.value & obj_Layer) > 0)
        {
            if (aSource)
            {

                hitCount++;
                myHitCount++;

                aSource.volume = (float)1 / hitCount;

                aSource.PlayOneShot(soundToPlay);
                // Each hit stops being counted once the clip's length has passed.
                Invoke("ReduceHitCount", soundToPlay.length);
            }
        }
    }

    void ReduceHitCount()
    {
        // After OnDisable has handed back this instance's hits, pending calls find zero and leave
        // the shared count alone.
        if (myHitCount > 0)
        {
            myHitCount--;
            hitCount--;
        }
    }

    // A destroyed or deactivated object gives back the hits it still counts.
    void OnDisable()
    {
        hitCount -= myHitCount;
        myHitCount = 0;
    }

}
