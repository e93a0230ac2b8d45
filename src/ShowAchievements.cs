/*
 * Opens the active social platform's achievements screen when ShowAchievementsNow is invoked.
 */
using UnityEngine;

public class ShowAchievements : MonoBehaviour {

	public void ShowAchievementsNow() {
        Social.ShowAchievementsUI();
    }
}
