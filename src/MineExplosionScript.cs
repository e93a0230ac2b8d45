/*
 * Arms a mine after initialSetupTime seconds, then watches for enemies on myLayerMask in two ways:
 * polling an overlap sphere every 0.3 seconds and reacting to trigger contact. The first detection
 * plays the trigger animation and sound, waits triggerTime, and then has the parent
 * ProjectileHitScript explode, deactivate and remove the projectile. A static count of mines
 * currently charging lowers each mine's trigger-sound volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MineExplosionScript : MonoBehaviour
{

    public LayerMask myLayerMask;
    bool isTriggered;
    private bool startedCheckingForEnemies;
    public AudioClip triggerSound;

    public float initialSetupTime = 1.5f;
    public float triggerTime = 1f;

    /// <summary>
    /// Shared by all mines: with three charging at once, the third plays its sound at volume 1/3.
    /// </summary>
    private static int triggeredMineCount = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        initialSetupTime -= Time.deltaTime;

        if (initialSetupTime <= 0f && !startedCheckingForEnemies)
        {
            startedCheckingForEnemies = true;
            StartCoroutine(CheckForEnemies());
        }

    }

    IEnumerator CheckForEnemies()
    {

        //if any enemies are hit by it, trigger

        SphereCollider explosiveCollier = GetComponent<SphereCollider>();
        Collider[] _hitEnemies = Physics.OverlapSphere(explosiveCollier.transform.position, explosiveCollier.radius, myLayerMask);

        if (_hitEnemies.Length > 0)
        {
            // Only the first collider found is passed on to the explosion.
            StartCoroutine(ChargeMineAndExplode(_hitEnemies[0]));
            // Setting this also ends the polling loop and keeps the trigger path from charging a
            // second time.
            isTriggered = true;
        }

        yield return new WaitForSeconds(0.3f);

        if (!isTriggered)
        {
            StartCoroutine(CheckForEnemies());
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        // Contacts before arming are ignored and are not remembered for later.
        if (initialSetupTime <= 0f)
        {
            if (isTriggered == false)
            {
                int obj_Layer = 1 << other.gameObject.layer;
                if ((myLayerMask.value & obj_Layer) > 0)
                {
                    Debug.Log("Mine Triggered");
                    isTriggered = true;
                    StartCoroutine(ChargeMineAndExplode(other));
                    return;
                }
            }
        }


    }

    IEnumerator ChargeMineAndExplode(Collider other)
    {

        triggeredMineCount++;

        GetComponent<AudioSource>().volume = (float)1/triggeredMineCount;

        GetComponentInParent<Animator>().SetTrigger("MineTriggered");
        GetComponent<AudioSource>().PlayOneShot(triggerSound);

        yield return new WaitForSeconds(triggerTime);

        ProjectileHitScript _tempProjectile = GetComponentInParent<ProjectileHitScript>();
        _tempProjectile.Explode(other);

        _tempProjectile.DeactivateProjectile();

        _tempProjectile.RemoveProjectile();

        triggeredMineCount--;

    }
}
