/*
 * Reacts only to its first trigger contact with a collider whose layer is in myLayerMask. For each
 * affected object that has a HealthScript above it, it spawns a copy of objectToAttach, parents
 * the copy to that object and passes the HealthScript to the copy's FireDOT. Without
 * explosionArea, only the touched collider is affected; with it, every collider on the mask layers
 * inside explosionArea's sphere is affected.
 */
using UnityEngine;

public class ApplyFireState : MonoBehaviour {

    public GameObject objectToAttach;
    public GameObject explosionArea;

    public LayerMask myLayerMask;

    private bool isTriggered;

    private void OnTriggerEnter(Collider other)
    {

        if (isTriggered == false)
        {
            // Turns the layer index into a one-bit mask, so layer 9 gives 512. The AND with
            // myLayerMask is then nonzero only when that layer is selected.
            int obj_Layer = 1 << other.gameObject.layer;
            if ((myLayerMask.value & obj_Layer) > 0)
            {

                if (explosionArea == null)
                {
                    if (other.gameObject.GetComponentInParent<HealthScript>())
                    {
                        AttachGameObjectToEnemy(other.gameObject);
                    }

                }
                else
                {
                    SphereCollider explosiveCollier = explosionArea.GetComponent<SphereCollider>();
                    Collider[] _hitEnemies = Physics.OverlapSphere(explosiveCollier.transform.position, explosiveCollier.radius, myLayerMask);

                    foreach (Collider item in _hitEnemies)
                    {

                        if (item.gameObject.GetComponentInParent<HealthScript>())
                        {
                            AttachGameObjectToEnemy(item.gameObject);
                        }

                    }
                }

                // Set even when no target had a HealthScript, so any matching contact uses up this
                // component.
                isTriggered = true;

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
