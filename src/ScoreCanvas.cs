using UnityEngine;
using TMPro;

public class ScoreCanvas : MonoBehaviour {

    public ScoreCounter scoreCounter;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI crystalScoreText;
    public TextMeshProUGUI highscoreText;

    /// <summary>
    /// Saves the run's score as the new "Highscore" when it is higher.
    /// </summary>
    public void RefreshAllScores()
    {
        int score = scoreCounter.score;
        if (score > PlayerPrefs.GetInt("Highscore"))
        {
            PlayerPrefs.SetInt("Highscore", score);
        }

        scoreText.text = score.ToString();
        crystalScoreText.text = scoreCounter.crystalScore.ToString();
        highscoreText.text = PlayerPrefs.GetInt("Highscore").ToString();
    }
}
