/*
 * Drives a UI button that signs the player into Google Play Games and shows the connection state.
 * Start signs in automatically when the saved AuthenticateUser preference is 1. A successful
 * sign-in stores 1 and a sign-out stores 0, so the choice carries over between sessions. Update
 * checks authentication every frame to recolor the button and to enable or disable the
 * achievements and no-ads buttons. After a successful sign-in, CheckAchievements reports every
 * achievement whose saved counter has reached its threshold.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class GooglePlaySignInButton : MonoBehaviour {

	public Button noAdsButton;
	public Button achievementsButton;


	/// <summary>
	/// This is the Button on the same object, fetched in Start. Update and the sign-in methods both
	/// recolor its image.
	/// </summary>
	Button myButton;

	public Text myText;

	void Start () {
		myButton = GetComponent<Button>();

		if (PlayerPrefs.GetInt("AuthenticateUser") == 1)
			SignInNow();
	}

	/// <summary>
	/// Because this runs every frame, the red branch repaints the yellow that SignInNow sets while
	/// sign-in is still pending.
	/// </summary>
	void Update () {
		if (Social.localUser.authenticated) {
			achievementsButton.interactable = true;
			myButton.image.color = Color.white;
			myText.text = "Connected";
			noAdsButton.interactable = true;
		} else {
			myButton.image.color = Color.red;
			achievementsButton.interactable = false;
			noAdsButton.interactable = false;
		}
	}

	/// <summary>
	/// Each threshold is tested on its own, so a saved RedsKilled of 450 reports both the 100 and
	/// the 400 achievements. The value 100 means full progress. Callback results are ignored, and a
	/// missing key reads as 0, which reports nothing.
	/// </summary>
	void CheckAchievements() {
		if (PlayerPrefs.GetInt("RedsKilled") >= 100) {
			Social.ReportProgress("ACHIEVEMENT_ID_REDS_100", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("RedsKilled") >= 400) {
			Social.ReportProgress("ACHIEVEMENT_ID_REDS_400", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("BluesKilled") >= 600) {
			Social.ReportProgress("ACHIEVEMENT_ID_BLUES_600", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("BluesKilled") >= 1000) {
			Social.ReportProgress("ACHIEVEMENT_ID_BLUES_1000", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("PurplesKilled") >= 300) {
			Social.ReportProgress("ACHIEVEMENT_ID_PURPLES_300", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("PurplesKilled") >= 1500) {
			Social.ReportProgress("ACHIEVEMENT_ID_PURPLES_1500", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("GreensKilled") >= 50) {
			Social.ReportProgress("ACHIEVEMENT_ID_GREENS_50", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("GreensKilled") >= 2000) {
			Social.ReportProgress("ACHIEVEMENT_ID_GREENS_2000", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("TotalCrates") >= 300) {
			Social.ReportProgress("ACHIEVEMENT_ID_CRATES_300", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("TotalCrates") >= 2000) {
			Social.ReportProgress("ACHIEVEMENT_ID_CRATES_2000", 100, (bool success) => {
			});
		}

		if (PlayerPrefs.GetInt("TotalCrates") >= 5000) {
			Social.ReportProgress("ACHIEVEMENT_ID_CRATES_5000", 100, (bool success) => {
			});
		}
	}

	/// <summary>
	/// Does nothing if the user is already authenticated. Activate makes PlayGamesPlatform the
	/// Social.Active platform, which SignOutNow later casts to.
	/// </summary>
	public void SignInNow() {
		if (!Social.localUser.authenticated) {
			myButton.image.color = Color.yellow;
			myText.text = "Connecting...";
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate();

			Social.localUser.Authenticate((bool success) => {
				if (success) {
					Debug.Log("logged into google play: " + success);                    
					myButton.image.color = Color.white;
					myText.text = "Connected";
					CheckAchievements();
					PlayerPrefs.SetInt("AuthenticateUser", 1);
				} else {
					Debug.Log("logged into google play: " + success);
					myButton.image.color = Color.red;
					myText.text = "Connecting failed";
				}
			});
		}
	}

	/// <summary>
	/// Chooses between sign-in and sign-out from the current authentication state, so one button
	/// toggles both ways.
	/// </summary>
	public void SignInOrOutNow() {
		if (!Social.localUser.authenticated) {
			SignInNow();
		} else {
			SignOutNow();
		}
	}

	public void SignOutNow() {
		((PlayGamesPlatform)Social.Active).SignOut();
		myText.text = "Disconnected";
		PlayerPrefs.SetInt("AuthenticateUser", 0);
	}

}
