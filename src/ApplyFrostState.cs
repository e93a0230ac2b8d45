/*
 * Reacts only to its first trigger contact with a collider on a myLayerMask layer. It spawns
 * objectToAttach on the touched object, or on each object in explosionArea's sphere, provided a
 * HealthScript sits above that object. The spawned copy is parented to the target, and its
 * FrostCondition receives the target's EnemyMovementScript, EnemyFlyingScript, Animator and
 * HealthScript from above, plus a KillPlayerOnTrigger from below; any of these may be missing.
 */
using UnityEngine;

public class ApplyFrostState : MonoBehaviour
{

    public GameObject objectToAttach;
    public GameObject explosionArea;

    public LayerMask myLayerMask;

    private bool isTriggered;

    private void OnTriggerEnter(Collider other)
    {

        if (isTriggered == false)
        {
            int obj_Layer = 1 << other.gameObject.layer;
            if ((myLayerMask.value & obj_Layer) > 0)
            {

                Debug.Log("freeze Enemy");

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

                // Set even when nothing qualified, so one matching contact ends all further
                // reactions.
                isTriggered = true;

            }
        }
    }

    /// <summary>
    /// Performs no HealthScript check of its own and relies on both callers having done it.
    /// </summary>
    void AttachGameObjectToEnemy(GameObject other)
    {

        GameObject _tempGO = Instantiate(objectToAttach, other.transform.position, Quaternion.identity);

        _tempGO.transform.parent = other.transform;

        _tempGO.GetComponent<FrostCondition>().SetMovementScriptsAndAnimator(other.GetComponentInParent<EnemyMovementScript>(), other.GetComponentInParent<EnemyFlyingScript>(), other.GetComponentInParent<Animator>(), other.GetComponentInParent<HealthScript>(), other.GetComponentInChildren<KillPlayerOnTrigger>());
    }

}
