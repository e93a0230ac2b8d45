/*
 * For each particle collision with an object on a myLayerMask layer that has a HealthScript above
 * it, parents a copy of objectToAttach to that object and gives the copy that HealthScript through
 * FireDOT. Without onlyTriggerOnce, every collision adds another copy.
 */
using UnityEngine;

public class ParticleApplyDOT : MonoBehaviour {

    public GameObject objectToAttach;

    public LayerMask myLayerMask;

    bool isTriggered;

    public bool onlyTriggerOnce;

    private void OnParticleCollision(GameObject other)
    {
        if (isTriggered == false)
        {
            int obj_Layer = 1 << other.layer;
            if ((myLayerMask.value & obj_Layer) > 0)
            {

                if (other.gameObject.GetComponentInParent<HealthScript>())
                {
                    AttachGameObjectToEnemy(other);
                }

                // Set after any mask match, even one without a HealthScript, so such a hit can use
                // up the single trigger.
                if (onlyTriggerOnce == true)
                {
                    isTriggered = true;
                }

            }
        }
    }

    void AttachGameObjectToEnemy(GameObject other)
    {

        if (other.gameObject.GetComponentInParent<HealthScript>())
        {

            GameObject _tempGO = Instantiate(objectToAttach, other.transform.position, Quaternion.identity);

            _tempGO.transform.parent = other.transform;
            _tempGO.GetComponent<FireDOT>().SetHealthScript(other.GetComponentInParent<HealthScript>());

        }


    }


}
