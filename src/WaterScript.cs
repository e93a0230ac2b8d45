/*
 * Puts its renderer on the Water sorting layer, and kills or halts whatever enters its trigger.
 */
using UnityEngine;

public class WaterScript : MonoBehaviour {

	void Start () {
		GetComponent<Renderer>().sortingLayerName = "Water";
	}

	/// <summary>
	/// The three checks are independent, so an object carrying both HealthScript and
	/// EnemyMovementScript is killed and also stopped.
	/// </summary>
	void OnTriggerEnter(Collider other) {

		if (other.GetComponent<HealthScript>())
			other.GetComponent<HealthScript>().KillByWater();

		if (other.GetComponent<EnemyMovementScript>())
			other.GetComponent<EnemyMovementScript>().StopMovement();

		if (other.GetComponent<RatMovementScript>())
			other.GetComponent<RatMovementScript>().StopMovement();
	}
}
