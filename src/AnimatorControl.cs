/*
 * Sets the isOpen bool on the Animator of the same object.
 */
using UnityEngine;

public class AnimatorControl : MonoBehaviour {

    public void OpenAnimation()
    {
        GetComponent<Animator>().SetBool("isOpen", true);
    }
}
