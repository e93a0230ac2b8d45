/*
 * Turns on a set of scene objects the first time a collider tagged Player enters this trigger.
 * Null slots are skipped, and later entries do nothing.
 */
using UnityEngine;

public class ActivateObjectsOnTrigger : MonoBehaviour {

    public GameObject[] objectsToActivate;
    private bool activated;

    private void OnTriggerEnter(Collider other)
    {
        if(!activated && other.CompareTag("Player"))
        {
            Debug.Log("Activate Objects");
            for(int i = 0; i < objectsToActivate.Length; i++)
            {
                if(objectsToActivate[i] != null)
                {
                    objectsToActivate[i].SetActive(true);
                }
            }
            activated = true;
        }
    }
}
