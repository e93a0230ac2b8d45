/*
 * Uses the object's health as an on/off switch for one audio mixer parameter, storing the choice
 * in PlayerPrefs as 1 (on) or 0 (off). Awake and Start apply the stored state at once and write 1
 * if the key is missing. When health reaches zero, Update calls SwitchSound, which flips the
 * stored value and label and resets t, then fades the parameter between -80 and 1 over the
 * following frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using TMPro;

public class SoundOnOffMixer : MonoBehaviour
{
    public string soundOnText;
    public string soundOffText;
    public AudioMixer masterMixer;
    public string valueToChange;
    public string playerPrefsKey;
    public TextMeshPro soundOnOffText;
    private HealthScript myHealth;
    /// <summary>
    /// Stops repeated switching while health stays at zero; only WaitAndRespawnTarget clears it.
    /// </summary>
    private bool triggered = false;

    public GameObject targetPrefab;

    private void Awake()
    {
        // A stored value other than 0 or 1 matches neither branch, so the label and mixer stay
        // unchanged.
        if (PlayerPrefs.HasKey(playerPrefsKey))
        {
            if (PlayerPrefs.GetInt(playerPrefsKey) == 1)
            {
                soundOnOffText.text = soundOnText;
                masterMixer.SetFloat(valueToChange, 1);
            }
            else if (PlayerPrefs.GetInt(playerPrefsKey) == 0)
            {
                soundOnOffText.text = soundOffText;
                masterMixer.SetFloat(valueToChange, -80);
            }
        }
        else
        {
            PlayerPrefs.SetInt(playerPrefsKey, 1);
            soundOnOffText.text = soundOnText;
            masterMixer.SetFloat(valueToChange, 1);
        }
        // Turns literal <br> tags in the inspector strings into line breaks for TextMeshPro.
        soundOnOffText.text = soundOnOffText.text.Replace("<br>", "\n");

    }

    void Start()
    {
        myHealth = GetComponent<HealthScript>();
        if (PlayerPrefs.HasKey(playerPrefsKey))
        {
            if (PlayerPrefs.GetInt(playerPrefsKey) == 1)
            {
                soundOnOffText.text = soundOnText;
                masterMixer.SetFloat(valueToChange, 1);
            }
            else if (PlayerPrefs.GetInt(playerPrefsKey) == 0)
            {
                soundOnOffText.text = soundOffText;
                masterMixer.SetFloat(valueToChange, -80);
            }
        }
        else
        {
            PlayerPrefs.SetInt(playerPrefsKey, 1);
            soundOnOffText.text = soundOnText;
            masterMixer.SetFloat(valueToChange, 1);
        }
        soundOnOffText.text = soundOnOffText.text.Replace("<br>", "\n");
    }

    void Update()
    {
        if (myHealth.healthPoints <= 0 && !triggered)
        {
            triggered = true;
            SwitchSound();
            StartCoroutine(WaitAndRespawnTarget());
        }

        // With changingSpeed 2, t climbs from 0 to 1 in 0.5 s, and a fade-in at t = 0.5 sets
        // -39.5. Mathf.Lerp clamps t, so the last step lands exactly on the target even if t
        // passes 1.
        if (t<1)
        {
            t = t + Time.deltaTime * changingSpeed;
            if (soundOn)
            {
                masterMixer.SetFloat(valueToChange, Mathf.Lerp(-80f, 1f, t));
            }
            else
            {
                masterMixer.SetFloat(valueToChange, Mathf.Lerp(1f, -80f, t));
            }
        }
    }


    /// <summary>
    /// Starting at 1 means no fade runs until SwitchSound sets it to 0.
    /// </summary>
    float t = 1f;
    bool soundOn = true;
    public float changingSpeed = 2f;

    public void SwitchSound()
    {
        if (PlayerPrefs.GetInt(playerPrefsKey) == 1)
        {
            PlayerPrefs.SetInt(playerPrefsKey, 0);

            soundOnOffText.text = soundOffText;
            soundOn = false;
            t = 0;
        }
        else if (PlayerPrefs.GetInt(playerPrefsKey) == 0)
        {
            PlayerPrefs.SetInt(playerPrefsKey, 1);

            soundOnOffText.text = soundOnText;
            soundOn = true;
            t = 0;
        }
        soundOnOffText.text = soundOnOffText.text.Replace("<br>", "\n");
    }

    IEnumerator WaitAndRespawnTarget()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        GetComponent<SpriteRenderer>().enabled = true;

        // Health is refilled so the object can be hit again.
        myHealth.healthPoints = 1;
        myHealth.isDead = false;
        triggered = false;

        this.gameObject.layer = 9;

    }
}
