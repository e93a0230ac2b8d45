/*
 * Releases a burst of rats once, the first time the player enters this trigger, spawning them one
 * by one with short random gaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RatHole : MonoBehaviour {

    public GameObject ratPrefab;
    public int minRatsToSpawn;
    public int maxRatsToSpawn;

    private bool wasTriggered;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !wasTriggered)
        {
            wasTriggered = true;
            StartCoroutine(SpawnRats());
        }
    }


    private IEnumerator SpawnRats()
    {
        // Integer Random.Range excludes the maximum, so min 2 and max 5 yields 2 to 4 rats.
        int count = Random.Range(minRatsToSpawn, maxRatsToSpawn);
        // Z is forced to 0, so rats appear on that plane regardless of this object's depth.
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, 0);
        for (int i = 0; i < count; i++)
        {
            GameObject rat = Instantiate(ratPrefab, pos, Quaternion.identity);
            int r = Random.Range(0, 100);
            // About half the rats are turned Right; the rest keep their prefab's starting
            // direction.
            if(r < 50)
            {
                rat.GetComponent<RatMovementScript>().SetMoveDirection(RatMovementScript.MoveState.Right);
            }
            yield return new WaitForSeconds(Random.Range(.05f, .2f));

        }
    }
}
