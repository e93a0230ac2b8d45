/*
 * Keeps its Button interactable only while the local user is signed in, checked every frame.
 * ShowAllLeaderboards opens the Play Games leaderboard list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsGeneralButton : MonoBehaviour {

    Button myButton;

    void Start()
    {
        myButton = GetComponent<Button>();
        
	}

    void Update()
    {
        myButton.interactable = Social.localUser.authenticated;
    }

    public void ShowAllLeaderboards()
	{
        GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }
}
