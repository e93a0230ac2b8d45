using UnityEngine;

public class NightVision : MonoBehaviour {

    public float duration = 10f;
    private float timeLeft;

    // Update is called once per frame
    void Update () {
        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Another pickup while active starts the full duration again.
    /// </summary>
    public void ActivateNightVision()
    {
        timeLeft = duration;
    }
}
