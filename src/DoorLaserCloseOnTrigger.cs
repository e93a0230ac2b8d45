/*
 * Closes a laser door once, when the player first enters. It sets DoorActivated on the parent
 * Animator and plays the close sound. If a spawner is linked, it also kills that spawner's enemies
 * and destroys the spawner object.
 */
using UnityEngine;

public class DoorLaserCloseOnTrigger : MonoBehaviour {

    private bool isClosed;

    public EnemySpawner enemySpawner;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isClosed)
        {
            GetComponentInParent<Animator>().SetBool("DoorActivated", true);
            isClosed = true;
            GetComponentInParent<DoorSound>().CloseDoor();
            if (enemySpawner != null)
            {
                enemySpawner.KillAllEnemies();
                Destroy(enemySpawner.gameObject);
            }
        }
    }
}
