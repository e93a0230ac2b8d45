/*
 * Gives the attached AudioSource a random pitch between minValue and maxValue at start, then
 * re-rolls it every half second while keepSwitching stays true.
 */
using System.Collections;
using UnityEngine;

public class PitchVariation : MonoBehaviour {
	
	public float minValue = .95f;
	public float maxValue = 1.05f;
	public bool keepSwitching;
	
	private AudioSource myAudio;
	
	// Use this for initialization
	void Start () {
		
		myAudio = GetComponent<AudioSource>();
		
		if(myAudio){
			
			myAudio.pitch = Random.Range( minValue, maxValue );
			
			if(keepSwitching){
				StartCoroutine(KeepSwitchingPitch());
			}
		
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator KeepSwitchingPitch(){
		
		// Setting keepSwitching false at runtime ends the loop once the current wait finishes.
		while(keepSwitching){
			yield return new WaitForSeconds(0.5f);
			myAudio.pitch = Random.Range( minValue, maxValue );
		}
	}
}
