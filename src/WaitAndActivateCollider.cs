/*
 * Enables this object's SphereCollider timeToWait seconds after Start, using a coroutine; the
 * collider must start disabled for the delay to matter.
 */
using UnityEngine;
using System.Collections;

public class WaitAndActivateCollider : MonoBehaviour {
	public float timeToWait = 0.2f;

	void Start () {
		StartCoroutine(WaitAndActivate());
	}
	
	void Update () {
	
	}

	private IEnumerator WaitAndActivate()
	{
		yield return new WaitForSeconds(timeToWait);

		//Get Sphere Collider and activate it
		GetComponent<SphereCollider>().enabled = true;
	}
}
