/*
 * Makes the enemy jump through EnemyMovementScript whenever its cooldown has run out and the
 * CharacterController is grounded. Because currentCooldown starts at 0, the first jump happens on
 * the first grounded frame.
 */
using UnityEngine;

public class SheepJumpingScript : MonoBehaviour {

	public float maxCooldown = 1.5f;
	public float currentCooldown;

	private CharacterController controller;
	private EnemyMovementScript movementScript;

	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
		movementScript = GetComponent<EnemyMovementScript>();
	}
	
	// Update is called once per frame
	void Update () {
		// The countdown keeps running in the air, so an expired cooldown triggers a jump right on
		// landing.
		currentCooldown -= Time.deltaTime;
		if (currentCooldown <= 0 && controller.isGrounded) {
			Jump ();
			currentCooldown = maxCooldown;
		}
	}

	public void Jump(){
		movementScript.Jump ();
	}
}
