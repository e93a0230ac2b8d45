/*
 * Replaces the text of the TextMeshProUGUI on the same object with the given score.
 */
using UnityEngine;

public class StatisticsScoreText : MonoBehaviour {

    public void SetNewScore(int score)
    {
        GetComponent<TMPro.TextMeshProUGUI>().text = score.ToString();
    }
}
