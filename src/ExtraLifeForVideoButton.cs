using UnityEngine;

/// <summary>
/// The extra life offer. The run ends when the countdown runs out.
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
}
