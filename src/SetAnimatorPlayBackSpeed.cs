/*
 * Sets this object's Animator playback speed once at start, 1.5 times normal by default.
 */
using UnityEngine;

public class SetAnimatorPlayBackSpeed : MonoBehaviour {

    private Animator anim;
    public float speed = 1.5f;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
        anim.speed = speed;
	}
}
