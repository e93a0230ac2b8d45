/*
 * Keeps the player on one weapon ability at a time and swaps it when a crate is picked up. Start
 * first filters availableAbilities down to those unlocked in PlayerPrefs. It then opens
 * currentAbility and closes every other available ability. Each crate adds to the saved
 * TotalCrates tally, is destroyed, and switches to a random other unlocked ability when one
 * exists. It also raises the score and plays this object's sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectWeapon : MonoBehaviour {

    public GameObject currentAbility;
    public GameObject[] availableAbilities;

    public List<GameObject> unlockedAbilities;

	// Use this for initialization
	void Start () {
        LoadUnlockedAbilities();
        CheckInitialWeapon();

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    //This is called in Start so we remove unavailable abilities and use only those that are unlocked
    void LoadUnlockedAbilities()
    {
        string aN = string.Empty;
        for (int i = 0; i < availableAbilities.Length; i++)
        {
            aN = availableAbilities[i].GetComponent<AbilityCooldown>().GetCurrentAbility().aName;
            // An ability counts as unlocked when the PlayerPrefs int under its aName is at least
            // 1; a missing key reads as 0, so it stays out.
            if (PlayerPrefs.GetInt(aN) >= 1)
                unlockedAbilities.Add(availableAbilities[i]);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Crate")
        {
            Debug.Log("Crate collected");
            int s = PlayerPrefs.GetInt("TotalCrates");
            PlayerPrefs.SetInt("TotalCrates", s + 1);
            Destroy(other.gameObject);
            SwitchToRandomWeapon();
            GameObject.Find("ScoreText").GetComponent<ScoreCounter>().IncreaseScore();
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Draws repeat until a different one comes up, so a crate changes weapon whenever another
    /// ability is unlocked.
    /// </summary>
    public void SwitchToRandomWeapon()
    {
        // Without this guard the loop below could never end: with an empty list, or one holding
        // only currentAbility, no draw would ever differ.
        if (!unlockedAbilities.Exists(a => a != currentAbility))
            return;

        bool switched = false;
        while (!switched)
        {
            GameObject g;
            int s = UnityEngine.Random.Range(0, unlockedAbilities.Count);
            g = unlockedAbilities[s];

            //If rand = Pistol, so less chances to take Pistol
            if(g.GetComponent<AbilityCooldown>().GetCurrentAbility().aName == "Pistol")
            {
                // A drawn Pistol is redrawn 60% of the time, and the redraw may land on Pistol
                // again; with three unlocked abilities one draw picks Pistol with 1/3 × (0.4 + 0.6
                // × 1/3) = 0.2 instead of 0.33.
                int r = UnityEngine.Random.Range(0, 100);
                if(r < 60)
                {
                    s = UnityEngine.Random.Range(0, unlockedAbilities.Count);
                    g = unlockedAbilities[s];
                }
            }


            // Drawing the current ability just loops again; a different one closes the old
            // animation and ability before opening the new ones.
            if (g != currentAbility)
            {
                currentAbility.GetComponent<Animator>().SetBool("isOpen", false);
                currentAbility.GetComponent<AbilityCooldown>().ActivateAbility(false);
                g.GetComponent<Animator>().SetBool("isOpen", true);
                g.GetComponent<AbilityCooldown>().ActivateAbility(true);
                currentAbility = g;
                switched = true;
                Debug.Log("Current ability: " + currentAbility);
            }
        }
    }

    void CheckInitialWeapon()
    {
        currentAbility.GetComponent<Animator>().SetBool("isOpen", true);
        currentAbility.GetComponent<AbilityCooldown>().ActivateAbility(true);

        //Reset all other abilities
        for (int i = 0; i < availableAbilities.Length; i++)
        {
            if (availableAbilities[i] != currentAbility)
            {
                availableAbilities[i].GetComponent<Animator>().SetBool("isOpen", false);
                availableAbilities[i].GetComponent<AbilityCooldown>().ActivateAbility(false);
            }
        }
        Debug.Log("InitialWeapon = " + currentAbility.gameObject.name);
    }
}
