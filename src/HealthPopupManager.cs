/*
 * Spawns floating damage numbers and picks one of four prefabs by the size of the damage. Each
 * spawn instantiates the prefab under this object and finds its HealthPopup. It then places the
 * popup near the hit point with a small random sideways offset and writes the number into it.
 */
using UnityEngine;

public class HealthPopupManager : MonoBehaviour {

    public GameObject lowDamageText;
    public GameObject mediumDamageText;
    public GameObject highDamageText;
    public GameObject criticalDamageText;

    void Start () {
		
	}

    /// <summary>
    /// The bands are: below 100 low, 100 to 249 medium, 250 to 599 high, and 600 and up critical.
    /// For example, 250 goes to high, and negative values fall into low.
    /// </summary>
    public void SpawnDamageText(int damageValue, Vector3 pos) {
        if (damageValue < 100) {
            SpawnLowDamageText(damageValue, pos);
        }
        else if (damageValue < 250)
        {
            SpawnMediumDamageText(damageValue, pos);
        }
        else if (damageValue < 600)
        {
            SpawnHighDamageText(damageValue, pos);
        }
        else {
            SpawnCriticalDamageText(damageValue, pos);
        }
    }

    /// <summary>
    /// The four spawn methods differ only in the prefab they use. The popup is placed 1 up, 1 lower
    /// in z and up to 0.3 to either side of the hit point, so (2, 0, 0) becomes about (2.1, 1, -1).
    /// </summary>
    void SpawnLowDamageText(int value, Vector3 pos) {
        GameObject tempText = Instantiate(lowDamageText);
        tempText.transform.parent = transform;
        // GetComponentInChildren also searches the instance's root, so the HealthPopup can sit on
        // either. Its own transform is the one that gets moved.
        HealthPopup tempHealthPopup = tempText.GetComponentInChildren<HealthPopup>();
        Vector3 tempPos = new Vector3(pos.x+Random.Range(-0.3f,0.3f), pos.y + 1, pos.z -1);
        tempHealthPopup.transform.position = tempPos;
        tempHealthPopup.SetDamageText(value.ToString());
    }

    void SpawnMediumDamageText(int value, Vector3 pos)
    {
        GameObject tempText = Instantiate(mediumDamageText);
        tempText.transform.parent = transform;
        HealthPopup tempHealthPopup = tempText.GetComponentInChildren<HealthPopup>();
        Vector3 tempPos = new Vector3(pos.x + Random.Range(-0.3f, 0.3f), pos.y + 1, pos.z - 1);
        tempHealthPopup.transform.position = tempPos;
        tempHealthPopup.SetDamageText(value.ToString());
    }

    void SpawnHighDamageText(int value, Vector3 pos)
    {
        GameObject tempText = Instantiate(highDamageText);
        tempText.transform.parent = transform;
        HealthPopup tempHealthPopup = tempText.GetComponentInChildren<HealthPopup>();
        Vector3 tempPos = new Vector3(pos.x + Random.Range(-0.3f, 0.3f), pos.y + 1, pos.z - 1);
        tempHealthPopup.transform.position = tempPos;
        tempHealthPopup.SetDamageText(value.ToString());
    }

    void SpawnCriticalDamageText(int value, Vector3 pos)
    {
        GameObject tempText = Instantiate(criticalDamageText);
        tempText.transform.parent = transform;
        HealthPopup tempHealthPopup = tempText.GetComponentInChildren<HealthPopup>();
        Vector3 tempPos = new Vector3(pos.x + Random.Range(-0.3f, 0.3f), pos.y + 1, pos.z - 1);
        tempHealthPopup.transform.position = tempPos;
        tempHealthPopup.SetDamageText(value.ToString());
    }
}
