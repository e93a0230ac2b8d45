using UnityEngine;

public class ExplosionPlaySound : MonoBehaviour {

    public AudioClip explosionSound;

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource>().PlayOneShot(explosionSound);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
