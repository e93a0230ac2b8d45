/*
 * Deactivates this GameObject at startup unless running as a macOS, iPhone or tvOS player; editor
 * platforms are not in the list.
 */
using UnityEngine;

public class DisableObjectIfNotIOS : MonoBehaviour {

	void Start () {

        if ((Application.platform != RuntimePlatform.OSXPlayer) && 
            (Application.platform != RuntimePlatform.IPhonePlayer) && 
            (Application.platform != RuntimePlatform.tvOS))
        {
            base.gameObject.SetActive(false);
        }

    }

}
