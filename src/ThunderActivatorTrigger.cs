/*
 * Each time the player enters, switches the scene's ThunderAndLightning effect on or off according
 * to activateThunder. It fires on every entry, not just the first.
 */
using UnityEngine;

public class ThunderActivatorTrigger : MonoBehaviour {

    public bool activateThunder = true;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            if(activateThunder)
            {
                FindObjectOfType<ThunderAndLightning>().ActivateThunder();
            } else
            {
                FindObjectOfType<ThunderAndLightning>().DeactivateThunder();
            }
        }
    }
}
