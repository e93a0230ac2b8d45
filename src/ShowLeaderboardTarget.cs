/*
 * A shootable target that opens the Play Games leaderboard screen when its health reaches zero. It
 * stays hidden for two seconds before its health resets to 1.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;

public class ShowLeaderboardTarget : MonoBehaviour {

    HealthScript myHealth;
    bool triggered;

    public GameObject targetPrefab;

    void Start()
    {
        myHealth = GetComponent<HealthScript>();
    }

	void Update () {

        // triggered stays true for the whole two-second wait, so the screen opens only once per
        // hit.
        if (myHealth.healthPoints <= 0 && !triggered)
        {
            triggered = true;
            ShowLeaderboardsNow();
            StartCoroutine(WaitAndRespawnTarget());
        }

	}

    /// <summary>
    /// Only the renderer is hidden, so this coroutine keeps running. Clearing triggered at the end
    /// makes the target ready to fire again.
    /// </summary>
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

    public void ShowLeaderboardsNow()
    {
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

}
