using UnityEngine;

public class CrystalTextScript : MonoBehaviour {

    /// <summary>
    /// Crystals are saved at once, so they are kept even if the run ends.
    /// </summary>
    public void AddCrystals(int amount)
    {
        int c = PlayerPrefs.GetInt("Crystals") + amount;
        PlayerPrefs.SetInt("Crystals", c);
        GetComponent<TMPro.TextMeshProUGUI>().text = c.ToString();
    }
}
