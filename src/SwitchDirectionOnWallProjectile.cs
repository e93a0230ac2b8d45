/*
 * Flips the velocity of the Rigidbody on this object or a parent whenever it touches a layer in
 * myLayerMask, sending it straight back.
 */
using UnityEngine;

public class SwitchDirectionOnWallProjectile : MonoBehaviour {

	public LayerMask myLayerMask;
	private Rigidbody myRigidbody;

	// Use this for initialization
	void Start () {
		myRigidbody = GetComponentInParent<Rigidbody> ();
	}
	
	void OnTriggerEnter(Collider other){
		int otherLayerMask = 1 << other.gameObject.layer;
		if ((myLayerMask.value & otherLayerMask) > 0) {
			myRigidbody.velocity = myRigidbody.velocity *-1;
		}
	}

}
