using UnityEngine;

public class TrailRendererOnSpace : MonoBehaviour {

	public GameObject mainProjectile;
	public ParticleSystem mainParticleSystem;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp (KeyCode.Space) && mainProjectile) {
			mainProjectile.SetActive (true);
		}
		// Once the particles finish, the projectile is hidden. Releasing Space shows it again.
		if (mainParticleSystem && !mainParticleSystem.IsAlive()) {
			mainProjectile.SetActive (false);
		}
	}
}
