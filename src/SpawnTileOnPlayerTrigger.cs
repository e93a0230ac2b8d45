/*
 * The first time the player enters, spawns one randomly chosen tile at spawnLocation and marks
 * this trigger's parent as the current tile. If the new tile holds a PlayerTeleportExit, the
 * player is teleported there after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnTileOnPlayerTrigger : MonoBehaviour {

    public Transform spawnLocation;
    public GameObject[] possibleTilesToSpawn;
    private bool hasSpawned;
    public float teleporterWaitingTime = 1.5f;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !hasSpawned)
        {
            // The integer range excludes the length, so any index can be picked; the array needs
            // at least one entry.
            int r = Random.Range(0, possibleTilesToSpawn.Length);
            GameObject spawned = Instantiate(possibleTilesToSpawn[r], spawnLocation.position, Quaternion.identity);
            hasSpawned = true;

            if(spawned.GetComponentInChildren<PlayerTeleportExit>() != null)
            {
                StartCoroutine(WaitAndTeleportPlayer(spawned.GetComponentInChildren<PlayerTeleportExit>()));
            }

            FindObjectOfType<CurrentTileManager>().currentTile = transform.parent.gameObject;
        }
    }

    /// <summary>
    /// Runs on this object, so the teleport happens only if this object stays active for the whole
    /// wait.
    /// </summary>
    private IEnumerator WaitAndTeleportPlayer(PlayerTeleportExit tpExit)
    {
        yield return new WaitForSeconds(teleporterWaitingTime);
        tpExit.TeleportPlayer();
      

    }
}
