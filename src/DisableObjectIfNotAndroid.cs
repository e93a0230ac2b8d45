/*
 * Deactivates this GameObject at startup unless running on Android or in the Windows editor.
 */
using UnityEngine;

public class DisableObjectIfNotAndroid : MonoBehaviour {

	void Start () {

        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.WindowsEditor))
        {
            base.gameObject.SetActive(false);
        }

    }

}
