/*
 * When this trigger touches a DeathArea or Water collider, the HealthScript on this object or a
 * parent, if there is one, is told to kill and spawn a rager.
 */
using UnityEngine;

public class RageTriggerScript : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("DeathArea") || other.CompareTag("Water"))
        {
            Debug.Log("Death Area reached - trigger");
            HealthScript myHealth = GetComponentInParent<HealthScript>();
            if(myHealth != null)
            {
                myHealth.KillAndSpawnRager();
            }
        }
    }
}
