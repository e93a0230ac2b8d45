/*
 * Counts the run's score and crystals. Only the score is written to this object's text, while
 * ScoreCanvas reads both fields at the end.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour {

    public int score;
    public int crystalScore;

    public void IncreaseScore()
    {
        score++;
        GetComponent<TMPro.TextMeshProUGUI>().text = score.ToString();
    }

    public void IncreaseCrystalScore()
    {
        crystalScore++;
    }
}
