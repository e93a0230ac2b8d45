/*
 * Shakes the object around the local position taken at Start for the time set by ShakeScreen, then
 * puts it back exactly.
 */
using UnityEngine;

public class ScreenShaker : MonoBehaviour {

    private Vector3 originalPosition;
    private float shakeTime;
    private float shakeAmount;

    // Use this for initialization
    void Start () {
        originalPosition = transform.localPosition;
    }

    // Update is called once per frame
    void Update () {
        if (shakeTime > 0)
        {
            // Each frame gives a fresh offset within ±amount on x and y: an amount of 0.2 moves it
            // up to 0.2 either way.
            transform.localPosition = originalPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            shakeTime -= Time.deltaTime;
        }
        else
        {
            transform.localPosition = originalPosition;
        }
    }

    public void ShakeScreen(float time, float amount)
    {
        // A new call replaces the remaining time and amount rather than adding to them.
        shakeTime = time;
        shakeAmount = amount;
    }
}
