using UnityEngine;

/// <summary>
/// Only holds an explosion clip; this component plays nothing itself.
/// </summary>
public class ExplosionPlaySound : MonoBehaviour {

    public AudioClip explosionSound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
