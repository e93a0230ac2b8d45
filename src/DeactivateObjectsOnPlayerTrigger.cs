/*
 * Switches off every object listed in objectsToActivate the first time a Player-tagged collider
 * enters this trigger. Null slots are skipped, and later entries are ignored.
 */
using UnityEngine;

public class DeactivateObjectsOnPlayerTrigger : MonoBehaviour {

    public GameObject[] objectsToActivate;
    private bool deactivated;

    private void OnTriggerEnter(Collider other)
    {
        if (!deactivated && other.CompareTag("Player"))
        {
            Debug.Log("Deactivate Objects");
            for (int i = 0; i < objectsToActivate.Length; i++)
            {
                if (objectsToActivate[i] != null)
                {
                    objectsToActivate[i].SetActive(false);
                }
            }
            deactivated = true;
        }
    }
}
