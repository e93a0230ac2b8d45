/*
 * Fires numberOfShots projectiles, one every cooldown seconds starting one cooldown after Start.
 * Each is pushed by force along direction, which is mirrored when the tank faces the other way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankShootScript : MonoBehaviour {

	public float force = 400f;
	public Vector3 direction = new Vector3(1f, 1f, 0f);
	public Rigidbody myProjectile;
	public Transform gunEnd;
	public float cooldown = 1.5f;
	public int numberOfShots = 4;

	// Use this for initialization
	void Start () {
		StartCoroutine (StartShooting ());
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator StartShooting (){
		while (numberOfShots > 0) {
			yield return new WaitForSeconds (cooldown);
			var proj = Instantiate (myProjectile, gunEnd.position, Quaternion.identity);
			Vector3 finalDirection = direction;
			// This tests the quaternion's y component, not an angle. For example, a -90° yaw gives
			// about -0.71, so x is mirrored: (1,1,0) becomes (-1,1,0).
			if (transform.rotation.y < 0) {
				proj.rotation = Quaternion.Euler(0,-180,0);
				finalDirection = new Vector3(-direction.x, direction.y, direction.z);
			}
			proj.AddForce (finalDirection * force);
			// The count is used up in place, so a value of 0 at start fires nothing.
			numberOfShots--;
		}
	}
}
