/*
 * Turns a shootable in-world target into a Google Play Games sign-in toggle. Update watches the
 * HealthScript on the same object. When health reaches zero, Update flips sign-in or sign-out
 * once, and WaitAndRespawnTarget then hides the sprite for 1.5 seconds and restores health so the
 * target can be hit again. The triggered flag stops the toggle from repeating while health stays
 * at or below zero. Connection state is shown through the text and two symbol colors, and once the
 * user is authenticated the blocking door's DoorActivated parameter is set to false.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GooglePlaySignInTarget : MonoBehaviour {

    public TextMeshPro myText;

    /// <summary>
    /// Taken from the same GameObject, so this object needs a HealthScript or the health check in
    /// Update throws.
    /// </summary>
    HealthScript myHealth;
    /// <summary>
    /// Set when a hit is handled, and cleared only when the respawn coroutine finishes.
    /// </summary>
    bool triggered;

    public GameObject targetPrefab;

    public SpriteRenderer googlePlaySymbol;
    public SpriteRenderer achievementsSymbol;

    public GameObject blockingDoor;

    void Start()
    {
        if (PlayerPrefs.GetInt("AuthenticateUser") == 1)
            SignInNow();

        myHealth = GetComponent<HealthScript>();
    }

	/// <summary>
	/// Only the authenticated case is handled here. When the user is not signed in, the look stays
	/// as SignInNow or SignOutNow last set it.
	/// </summary>
	void Update () {
        if (Social.localUser.authenticated)
        {
            myText.text = "Connected";
            myText.color = Color.green;
            googlePlaySymbol.color = Color.white;
            achievementsSymbol.color = Color.white;
            blockingDoor.GetComponent<Animator>().SetBool("DoorActivated", false);
        }

        // Example: a hit that leaves health at -3 fires once. Later frames see triggered as true
        // and skip until the respawn clears it.
        if (myHealth.healthPoints <= 0 && !triggered)
        {
            triggered = true;
            SignInOrOutNow();
            StartCoroutine(WaitAndRespawnTarget());
        }
	}

    IEnumerator WaitAndRespawnTarget()
    {
        // Only the renderer is hidden, so the object stays active and this coroutine keeps
        // running.
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        GetComponent<SpriteRenderer>().enabled = true;
        // Setting health back to 1 and clearing isDead lets the next hit bring health to zero and
        // fire the toggle again.
        myHealth.healthPoints = 1;
        myHealth.isDead = false;
        triggered = false;
        gameObject.layer = 9;
    }

    /// <summary>
    /// Uses the same checks as the sign-in button. Each counter is compared with each of its
    /// thresholds independently, full progress is reported, and callback results are ignored.
    /// </summary>
    void CheckAchievements()
    {
        if (PlayerPrefs.GetInt("RedsKilled") >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_REDS_100", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("RedsKilled") >= 400)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_REDS_400", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("BluesKilled") >= 600)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_BLUES_600", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("BluesKilled") >= 1000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_BLUES_1000", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("PurplesKilled") >= 300)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PURPLES_300", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("PurplesKilled") >= 1500)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_PURPLES_1500", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("GreensKilled") >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_GREENS_50", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("GreensKilled") >= 2000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_GREENS_2000", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("TotalCrates") >= 300)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_CRATES_300", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("TotalCrates") >= 2000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_CRATES_2000", 100, (bool success) => {
            });
        }

        if (PlayerPrefs.GetInt("TotalCrates") >= 5000)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_CRATES_5000", 100, (bool success) => {
            });
        }
    }

    /// <summary>
    /// Skipped when the user is already authenticated. On success it stores AuthenticateUser as 1,
    /// reports earned achievements and opens the door. On failure it paints the text and both
    /// symbols red.
    /// </summary>
    public void SignInNow()
    {
        Debug.Log("try to sign in");
        if (!Social.localUser.authenticated)
        {
            myText.color = Color.yellow;
            // Orange on the symbol marks the pending state until the callback replaces it.
            googlePlaySymbol.color = new Color32(255, 140, 0, 255);
            myText.text = "Connecting...";
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Debug.Log("logged into google play: " + success);
                    myText.color = Color.green;
                    myText.text = "Connected";
                    googlePlaySymbol.color = Color.white;
                    achievementsSymbol.color = Color.white;
                    CheckAchievements();
                    PlayerPrefs.SetInt("AuthenticateUser", 1);
                    blockingDoor.GetComponent<Animator>().SetBool("DoorActivated", false);

                    // The saved Highscore is posted only until one post succeeds.
                    // FirstLeaderBoardPost becomes 1 only inside the success callback, so a failed
                    // post is tried again on the next sign-in.
                    if (PlayerPrefs.GetInt("FirstLeaderBoardPost", 0) == 0)
                    {
                        Social.ReportScore(PlayerPrefs.GetInt("Highscore", 0), "LEADERBOARD_ID_HIGHSCORE", (bool success1) => {
                            if (success1)
                            {
                                PlayerPrefs.SetInt("FirstLeaderBoardPost", 1);
                            }
                        });
                    }
                }
                else
                {
                    Debug.Log("logged into google play: " + success);
                    myText.color = Color.red;
                    googlePlaySymbol.color = Color.red;
                    achievementsSymbol.color = Color.red;
                    myText.text = "Connecting failed";
                }
            });
        }
    }

    public void SignInOrOutNow()
    {
        if (!Social.localUser.authenticated)
        {
            SignInNow();
        }
        else
        {
            SignOutNow();
        }
    }

    /// <summary>
    /// Casts Social.Active, which PlayGamesPlatform.Activate in SignInNow sets. It stores
    /// AuthenticateUser as 0 so that Start will not sign in during the next session.
    /// </summary>
    public void SignOutNow()
    {
        Debug.Log("try to sign out");
        ((PlayGamesPlatform)Social.Active).SignOut();
        myText.text = "Disconnected";
        myText.color = Color.red;
        googlePlaySymbol.color = Color.red;
        achievementsSymbol.color = Color.red;
        PlayerPrefs.SetInt("AuthenticateUser", 0);
    }

}
