/*
 * Turns the button on only when the saved crystals reach the price: 99 against 100 leaves it off,
 * and 100 turns it on.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootButton : MonoBehaviour {

    public int price = 100;

    public void CheckLootAvailable()
    {
        GetComponent<Button>().interactable = PlayerPrefs.GetInt("Crystals") >= price;
    }
}
