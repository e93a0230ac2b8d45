/*
 * A shootable target that opens the Play Games achievements screen when its HealthScript health
 * reaches zero. It then hides its sprite for two seconds and resets health to 1 so it can be hit
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShowAchievementsTarget : MonoBehaviour {

    HealthScript myHealth;
    bool triggered;

    public GameObject targetPrefab;

    void Start()
    {
        myHealth = GetComponent<HealthScript>();
    }

    void Update()
    {

        // The triggered flag makes one hit open the screen once, rather than on every frame until
        // the respawn.
        if (myHealth.healthPoints <= 0 && !triggered)
        {
            triggered = true;
            ShowAchievementsNow();
            StartCoroutine(WaitAndRespawnTarget());
        }
    }

    IEnumerator WaitAndRespawnTarget()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(2f);
        GetComponent<SpriteRenderer>().enabled = true;
        myHealth.healthPoints = 1;
        myHealth.isDead = false;
        triggered = false;
        gameObject.layer = 9;
    }

    public void ShowAchievementsNow()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

}
