/*
 * Runs a weapon shop selector. When a collider tagged UIWeapon enters this 2D trigger, it becomes
 * the selected weapon: its Button is made interactable, the previous weapon's is not, and the name
 * and price texts come from its WeaponSpriteVisual. Locked weapons show crystal and money buttons;
 * the crystal button is usable only if the Crystals value in PlayerPrefs covers the price, and the
 * money price is read from the store using the weapon name as product ID. A coroutine started in
 * Start checks the selection every second and hides the purchase UI once the weapon is unlocked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.Purchasing;


public class WeaponSpriteTrigger : MonoBehaviour
{

    /// <summary>
    /// Read every second by KeepCheckingWeaponState, so it needs a value, from the inspector or a
    /// trigger, before the first check.
    /// </summary>
    public GameObject currentWeapon;

    /// <summary>
    /// These three are refreshed only when a locked weapon is selected. After selecting an unlocked
    /// one, they still hold the last locked weapon's values, which the buy methods use.
    /// </summary>
    private string weaponName;
    private int priceCrystal;
    private float priceMoney;

    public TextMeshProUGUI textWeaponName;

    public TextMeshProUGUI textPriceCrystal;
    public TextMeshProUGUI textPriceMoney;

    public GameObject crystalImage;

    public Button buyWithCrystalsButton;
    public Button buyWithMoneyButton;

    public TextMeshProUGUI buyInfoText;
    public TextMeshProUGUI buyInfoTextMoney;

    public bool activateButton = true;

    public BuyIngameItem buyIngameItem;

    public IAPButton iapButtonWeapons;


    // Use this for initialization
    void Start()
    {

        buyIngameItem = FindObjectOfType<BuyIngameItem>();

        StartCoroutine(KeepCheckingWeaponState());

    }

    // Update is called once per frame
    void Update()
    {


    }

    void OnTriggerEnter2D(Collider2D other)
    {

        Debug.Log("triggered: " + other.name);

        if (other.CompareTag("UIWeapon"))
        {
            // With activateButton off, an incoming weapon is made non-interactable and the
            // selection stays unchanged.
            if (activateButton == true)
            {
                if (currentWeapon != null)
                {
                    currentWeapon.GetComponent<Button>().interactable = false;
                }

                other.GetComponent<Button>().interactable = true;

                currentWeapon = other.gameObject;

                WeaponSpriteVisual _currentWeaponSprite = currentWeapon.GetComponent<WeaponSpriteVisual>();

                if (_currentWeaponSprite != null)
                {

                    textWeaponName.text = (_currentWeaponSprite.weaponNameUnlockable);

                    if (_currentWeaponSprite.isUnlocked == false)
                    {

                        weaponName = _currentWeaponSprite.weaponNameUnlockable;
                        priceCrystal = _currentWeaponSprite.weaponPriceCrystals;
                        priceMoney = _currentWeaponSprite.weaponPriceMoney;

                        buyWithCrystalsButton.gameObject.SetActive(true);
                        buyWithMoneyButton.gameObject.SetActive(true);

                        // GetInt returns 0 for a missing key, so without saved crystals only a
                        // price of 0 is affordable.
                        int _currentCurrency = PlayerPrefs.GetInt("Crystals");

                        if (_currentCurrency >= priceCrystal)
                        {
                            buyWithCrystalsButton.interactable = true;
                        }
                        else
                        {
                            buyWithCrystalsButton.interactable = false;
                        }

                        // The weapon name serves as the store product ID. The localized price is
                        // read from the store controller, so the store must be initialized and
                        // must list that product.
                        iapButtonWeapons.productId = weaponName;

                        textPriceMoney.text = IAPButton.IAPButtonStoreManager.Instance.StoreController.products.WithID(iapButtonWeapons.productId).metadata.localizedPriceString;

                        textPriceCrystal.text = (_currentWeaponSprite.weaponPriceCrystals.ToString());
                        crystalImage.SetActive(true);

                    }
                    else
                    {

                        buyWithCrystalsButton.gameObject.SetActive(false);
                        buyWithMoneyButton.gameObject.SetActive(false);
                        textPriceCrystal.text = string.Empty;
                        textPriceMoney.text = string.Empty;
                        crystalImage.SetActive(false);

                    }


                }

            }
            else
            {
                other.GetComponent<Button>().interactable = false;
            }
        }

    }

    public void SetBuyInfoTextCrystals()
    {
        buyInfoText.text = "Buy " + weaponName + " for " + priceCrystal + " crystals?";
    }
    public void SetBuyInfoTextMoney()
    {
        buyInfoTextMoney.text = "Buy " + weaponName + " for " + IAPButton.IAPButtonStoreManager.Instance.StoreController.products.WithID(weaponName).metadata.localizedPriceString + "?";
    }

    /// <summary>
    /// Stores the unlock under the weapon name, subtracts the crystal price, refreshes the icon and
    /// the CrystalsText display, and hides the purchase UI. Affordability is not rechecked here: 50
    /// crystals with a price of 30 leave 20, which is both saved and shown.
    /// </summary>
    public void BuyCurrentWeaponWithCrystals()
    {

        PlayerPrefs.SetInt(weaponName, 1);

        int _oldCurrency = PlayerPrefs.GetInt("Crystals");
        PlayerPrefs.SetInt("Crystals", _oldCurrency - priceCrystal);
        currentWeapon.GetComponent<WeaponSpriteVisual>().CheckUnlocked();

        GameObject.Find("CrystalsText").GetComponent<StatisticsScoreText>().SetNewScore(_oldCurrency - priceCrystal);

        buyWithCrystalsButton.gameObject.SetActive(false);
        buyWithMoneyButton.gameObject.SetActive(false);
        textPriceCrystal.text = string.Empty;
        textPriceMoney.text = string.Empty;
        crystalImage.SetActive(false);

    }

    /// <summary>
    /// Records the unlock for the stored weapon name, then hides the purchase UI only if the visual
    /// confirms it.
    /// </summary>
    public void UnlockCurrentWeaponAfterPurchase()
    {

        PlayerPrefs.SetInt(weaponName, 1);

        if (currentWeapon.GetComponent<WeaponSpriteVisual>().CheckUnlocked() == true)
        {
            buyWithCrystalsButton.gameObject.SetActive(false);
            buyWithMoneyButton.gameObject.SetActive(false);
            textPriceCrystal.text = string.Empty;
            textPriceMoney.text = string.Empty;
            crystalImage.SetActive(false);
        }

    }

    /// <summary>
    /// Hands the purchase to BuyIngameItem. The UI is hidden here only if the unlock is already
    /// recorded right after that call; otherwise the one-second check hides it later.
    /// </summary>
    public void BuyCurrentWeaponWithMoney()
    {
        buyIngameItem.BuyItem(weaponName);

        if (currentWeapon.GetComponent<WeaponSpriteVisual>().CheckUnlocked() == true)
        {
            buyWithCrystalsButton.gameObject.SetActive(false);
            buyWithMoneyButton.gameObject.SetActive(false);
            textPriceCrystal.text = string.Empty;
            textPriceMoney.text = string.Empty;
            crystalImage.SetActive(false);

        }
    }


    /// <summary>
    /// Loops for as long as this component runs.
    /// </summary>
    IEnumerator KeepCheckingWeaponState()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (currentWeapon.GetComponent<WeaponSpriteVisual>().CheckUnlocked() == true)
            {
                buyWithCrystalsButton.gameObject.SetActive(false);
                buyWithMoneyButton.gameObject.SetActive(false);
                textPriceCrystal.text = string.Empty;
                textPriceMoney.text = string.Empty;
                crystalImage.SetActive(false);

            }
        }

    }

}
