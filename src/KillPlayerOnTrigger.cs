/*
 * A collider tagged Player entering this trigger kills the player through the PlayerDeathScript on
 * it or on a parent.
 */
using UnityEngine;

public class KillPlayerOnTrigger : MonoBehaviour
{

    void Start()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponentInParent<PlayerDeathScript>().KillPlayer();
        }
    }
    

}
