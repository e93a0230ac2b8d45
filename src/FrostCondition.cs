/*
 * Freezes an enemy for a limited time. SetMovementScriptsAndAnimator stores the given components
 * and starts a coroutine. Each pass disables the movement scripts and Animator, deactivates the
 * kill-trigger object, applies damage and waits timeTicker seconds, while Update counts duration
 * down. Passes continue while duration is not negative and the HealthScript, if present, still has
 * points above zero; otherwise RemoveCondition restores everything and destroys this object. Null
 * components are skipped throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrostCondition : MonoBehaviour
{

    EnemyMovementScript myMovementScript;
    EnemyFlyingScript myFlyingScript;
    Animator myAnimator;
    HealthScript myHealthScript;
    KillPlayerOnTrigger myKillScript;

    public float damage = 0.2f;
    public float timeTicker = 0.1f;
    /// <summary>
    /// With duration 2 and ticks of 0.1, about twenty damage steps of 0.2 occur.
    /// </summary>
    public float duration = 2f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        duration -= Time.deltaTime;

    }

    public void SetMovementScriptsAndAnimator(EnemyMovementScript ms, EnemyFlyingScript fs, Animator anim, HealthScript hs, KillPlayerOnTrigger kp)
    {

        myMovementScript = ms;
        myFlyingScript = fs;
        myAnimator = anim;
        myHealthScript = hs;
        myKillScript = kp;

        StartCoroutine(ApplyFrostAndWait());
    }

    IEnumerator ApplyFrostAndWait()
    {

        // These are reapplied on every pass, not only the first.
        if (myMovementScript)
            myMovementScript.enabled = false;

        if (myFlyingScript)
            myFlyingScript.enabled = false;

        if (myAnimator)
            myAnimator.enabled = false;

        if (myHealthScript)
            myHealthScript.ApplyDamage(damage);

        if (myKillScript)
            myKillScript.gameObject.SetActive(false);


        yield return new WaitForSeconds(timeTicker);

        if (duration >= 0)
        {
            if (myHealthScript)
            {
                // A target at zero health ends the condition early, which restores its components.
                if (myHealthScript.healthPoints > 0)
                {
                    StartCoroutine(ApplyFrostAndWait());
                }
                else
                {
                    RemoveCondition();
                }

            }
            else
            {
                StartCoroutine(ApplyFrostAndWait());
            }

        }
        else
        {
            RemoveCondition();
        }
    }

    void RemoveCondition()
    {
        if (myMovementScript)
            myMovementScript.enabled = true;

        if (myFlyingScript)
            myFlyingScript.enabled = true;

        if (myAnimator)
            myAnimator.enabled = true;

        if (myKillScript)
            myKillScript.gameObject.SetActive(true);

        Destroy(this.gameObject);
    }
}
