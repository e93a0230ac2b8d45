using UnityEngine;
using UnityEngine.Purchasing;

public class BuyIngameItem : MonoBehaviour {

    /// <summary>
    /// Only a paid purchase unlocks the item, under the same key that the weapon sprites read.
    /// </summary>
    public void BuyItem(string productId)
    {
        IAPButton.IAPButtonStoreManager.Instance.StoreController.InitiatePurchase(productId, (bool paid) => {
            if (paid)
            {
                PlayerPrefs.SetInt(productId, 1);
            }
            Debug.Log("Purchase of " + productId + " paid: " + paid);
        });
    }
}
