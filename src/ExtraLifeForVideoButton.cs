using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The extra life offer. A rewarded video watched to the end gives the second chance; otherwise the
/// run ends when the countdown runs out.
/// </summary>
public class ExtraLifeForVideoButton : MonoBehaviour {

    public float countdownTime = 5f;
    private float timeLeft;
    private bool isCounting;

    // Update is called once per frame
    void Update () {
        if (isCounting)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                isCounting = false;
                FindObjectOfType<ExtraLifeManager>().KillPlayer();
            }
        }
    }

    public void StartCounting()
    {
        timeLeft = countdownTime;
        isCounting = true;
    }

    public void ShowVideo()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished && isCounting)
        {
            isCounting = false;
            FindObjectOfType<PlayerDeathScript>().TakeSecondChance();
        }
    }
}
