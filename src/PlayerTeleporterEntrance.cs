/*
 * Sets the EnterDoor flag on the Animator of any Player-tagged collider that enters this trigger.
 */
using UnityEngine;

public class PlayerTeleporterEntrance : MonoBehaviour {

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            other.GetComponent<Animator>().SetBool("EnterDoor", true);
        }
    }
}
