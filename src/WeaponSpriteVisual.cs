/*
 * Shows a weapon icon with greyScaleMaterial until PlayerPrefs holds 1 under weaponNameUnlockable,
 * and with the default material after that.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSpriteVisual : MonoBehaviour {

    public Material greyScaleMaterial;

    public string weaponNameUnlockable;
    public int weaponPriceCrystals;
    public float weaponPriceMoney;

    public bool isUnlocked;

	// Use this for initialization
	void Start () {

        CheckUnlocked();

		
	}

    public bool CheckUnlocked()
    {
        // isUnlocked is only ever set to true, so a weapon ticked in the inspector or once
        // unlocked stays unlocked even if the stored value changes.
        if (PlayerPrefs.GetInt(weaponNameUnlockable) == 1)
        {
            isUnlocked = true;
        }


        if (isUnlocked == false)
        {
            GetComponent<Image>().material = greyScaleMaterial;

        }
        else
        {
            GetComponent<Image>().material = null;

        }

        return isUnlocked;

    }
	
}
