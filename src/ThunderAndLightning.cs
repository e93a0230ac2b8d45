using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThunderAndLightning : MonoBehaviour {

    public float minDuration;
    public float maxDuration;
    public float minPause;
    public float maxPause;
    private Light myLight;
    private bool isPlaying;

    public GameObject[] thunderSoundPrefabs;

    // Use this for initialization
    void Start () {
        myLight = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Each cycle waits for a random pause, then flashes the light and spawns a random thunder
    /// sound. There is a 30% chance of a second short flash.
    /// </summary>
    private IEnumerator PlayThunderAndLightning()
    {
        while (isPlaying)
        {
            yield return new WaitForSeconds(Random.Range(minPause, maxPause));
            // Checked again after the pause so deactivating during the wait cancels the next
            // flash. A flash already under way still finishes.
            if (isPlaying)
            {
                myLight.enabled = true;
                Instantiate(thunderSoundPrefabs[Random.Range(0, thunderSoundPrefabs.Length)], transform.position, Quaternion.identity);
                yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));
                myLight.enabled = false;
                //add small flicker
                if (Random.Range(0, 100) < 30)
                {
                    // The gap before the flicker runs from a quarter of minDuration to half of
                    // maxDuration. With 0.2 to 0.4, that is 0.05 to 0.2 seconds.
                    yield return new WaitForSeconds(Random.Range(minDuration / 4.0f, maxDuration / 2.0f));
                    myLight.enabled = true;
                    yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));
                    myLight.enabled = false;
                }
            }
        }
    }

    public void ActivateThunder()
    {
        // The guard prevents starting a second coroutine. Reactivating stops the old loop, which
        // may still be in a wait, so only one loop runs.
        if(!isPlaying)
        {
            isPlaying = true;
            StopAllCoroutines();
            myLight.enabled = false;
            StartCoroutine(PlayThunderAndLightning());
        }
    }

    public void DeactivateThunder()
    {
        // Only clears the flag; the coroutine exits at its next check.
        isPlaying = false;
    }
}
