/*
 * Drives the player's spotlight. Once the player enters a SpotLightActivation trigger, it narrows
 * and fades from maxColor toward minColor. IncreaseAngle widens it again and ResetLight restores
 * the start values. GetCurrentIntensityValue gives PlayerLightIndicator the angle as a fraction of
 * maxAngle.
 */
using UnityEngine;

public class PlayerLight : MonoBehaviour {

    Light myLight;
    public float maxAngle = 120;
    public float minAngle = 40;
    public float speed = 1.0f;
    public float speedIncreaseFactor = 2.0f;
    public float currentAngle;

    float initialSpeed;
    float initialIncreaseFactor;

    float t;

    public Color maxColor;
    public Color minColor;

    Color currentColor;

    bool lightActivated;

	// Use this for initialization
	void Start ()
    {
        myLight = GetComponent<Light>();

        initialSpeed = speed;
        initialIncreaseFactor = speedIncreaseFactor;

        currentAngle = maxAngle;
        currentColor = maxColor;
        myLight.spotAngle = currentAngle;
        myLight.color = currentColor;
    }
	
	// Update is called once per frame
	void Update () {
	    if(lightActivated)
            SlowlyDecreaseAngle();
	}


    void SlowlyDecreaseAngle()
    {
        t += Time.deltaTime;
        // The blend factor grows with t, the time since the last reset or widening: at speed 1
        // after 10 s it is 0.001 per frame, so the narrowing speeds up.
        currentAngle = Mathf.Lerp(currentAngle, minAngle, t*speed / 10000);
        currentColor = Color.Lerp(currentColor, minColor, t * speed / 10000);
        myLight.spotAngle = currentAngle;
        myLight.color = currentColor;

        // speed climbs until 1.5 while its growth rate decays toward 0.1, so the speed-up itself
        // slows.
        if (speed < 1.5f)
        {
            speed += speedIncreaseFactor * Time.deltaTime / 100;
            if(speedIncreaseFactor > 0.1f)
                speedIncreaseFactor -= Time.deltaTime / 100;
        }
    }

    public void ResetLight()
    {
        speed = initialSpeed;
        speedIncreaseFactor = initialIncreaseFactor;
        t = 0;

        // Only the stored values change; the Light takes them on the next SlowlyDecreaseAngle
        // frame.
        currentAngle = maxAngle;
        currentColor = maxColor;
    }

    public void IncreaseAngle(float value)
    {
        currentAngle += value*2;

        // With maxAngle 120, angle 60 and value 10, the angle becomes 80 and the colour sits two
        // thirds of the way to maxColor; t resets only when not clamped.
        float progress = currentAngle / maxAngle;
        currentColor = Color.Lerp(minColor, maxColor, progress);

        if(currentAngle > maxAngle)
        {
            currentAngle = maxAngle;
            currentColor = maxColor;
        }
        else
        {
            t = 0;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("SpotLightActivation"))
        {
            lightActivated = true;
        }
    }

    public float GetCurrentIntensityValue()
    {
        float result = currentAngle / (maxAngle);
        if (result > 1.0f)
            result = 1.0f;
        return result;
    }


}
