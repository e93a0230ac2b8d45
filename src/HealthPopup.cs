/*
 * Puts a damage string into the TextMeshPro found on this object or on its children.
 */
using TMPro;
using UnityEngine;

public class HealthPopup : MonoBehaviour {

    TextMeshPro damageText;

    void Start () {

	}

    public void SetDamageText(string txt) {
        // The text component is fetched here rather than in Start, because a popup's Start has not
        // yet run right after it is instantiated.
        damageText = GetComponentInChildren<TextMeshPro>();
        damageText.text = txt;
    }
}
