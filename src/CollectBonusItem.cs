/*
 * Handles pickups that touch this object's trigger, choosing the action by the other object's tag.
 * A night-vision bonus adds to the saved TotalCrates tally and is destroyed. It also plays this
 * object's sound, turns on the NightVision object, shows a label and raises the score. A crystal
 * goes to the scene's CrystalTextScript when there is one, otherwise straight into the saved
 * Crystals count, and raises the crystal score.
 */
using UnityEngine;

public class CollectBonusItem : MonoBehaviour {

    public GameObject weaponText;

    public GameObject nightVision;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "BonusNightVision")
        {
            Debug.Log("Night Vision collected");
            int s = PlayerPrefs.GetInt("TotalCrates");
            PlayerPrefs.SetInt("TotalCrates", s + 1);
            Destroy(other.gameObject);
            GetComponent<AudioSource>().Play();
            nightVision.SetActive(true);
            nightVision.GetComponent<NightVision>().ActivateNightVision();
            ShowBonusText("Night Vision");
            GameObject.Find("ScoreText").GetComponent<ScoreCounter>().IncreaseScore();
        }
        else if (other.tag == "Crystal")
        {
            //Add a crystal
            CrystalTextScript crystalTextScript = FindObjectOfType<CrystalTextScript>();
            if (crystalTextScript)
            {
                crystalTextScript.AddCrystals(1);
            }
            else
            {
                int c = PlayerPrefs.GetInt("Crystals");
                PlayerPrefs.SetInt("Crystals", c + 1);
            }
            


            Destroy(other.gameObject);
            GameObject.Find("ScoreText").GetComponent<ScoreCounter>().IncreaseCrystalScore();
        }
    }

    void ShowBonusText(string t)
    {
        weaponText.GetComponent<TMPro.TextMeshProUGUI>().text = t;
        weaponText.GetComponent<Animator>().SetBool("ShowText", true);
    }
}
