/*
 * Spawns an unrotated copy of objectToSpawn at this object's position whenever a trigger collider
 * on a layer in myLayerMask enters.
 */
using UnityEngine;

public class SpawnObjectOnHit : MonoBehaviour {

	public GameObject objectToSpawn;
	public LayerMask myLayerMask;

	// Use this for initialization
	void Start () {
		
	}

	void OnTriggerEnter(Collider other){
		int otherLayerMask = 1 << other.gameObject.layer;
		if ((myLayerMask.value & otherLayerMask) > 0) {
			Instantiate(objectToSpawn, this.transform.position, Quaternion.identity);
		}
	}

}
