/*
 * Deals damage to a HealthScript in ticks, then destroys its own object. SetHealthScript starts
 * the cycle, and Update counts duration down every frame. Each coroutine pass deals damage, waits
 * timeTicker seconds, then either starts a new pass or ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireDOT : MonoBehaviour
{
    HealthScript myHealthScript;

    public float damage = 0.2f;
    public float timeTicker = 0.2f;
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

    public void SetHealthScript(HealthScript hs)
    {
        myHealthScript = hs;

        StartCoroutine(ApplyDOTAndWait());
    }

    IEnumerator ApplyDOTAndWait()
    {

        if (myHealthScript)
            myHealthScript.ApplyDamage(damage);

        yield return new WaitForSeconds(timeTicker);

        // With the defaults of 0.2 s ticks and a 2 s duration, roughly ten hits of 0.2 land, the
        // first one immediately.
        if(duration >= 0)
        {
            StartCoroutine(ApplyDOTAndWait());
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
