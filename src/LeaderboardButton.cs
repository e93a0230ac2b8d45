/*
 * Enables this object's Button only while the local user is authenticated, checked again every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButton : MonoBehaviour {

	Button myButton;

	void Start () {
		myButton = GetComponent<Button>();		
	}
	
	void Update () {
		myButton.interactable = Social.localUser.authenticated;
	}
}
