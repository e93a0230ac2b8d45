/*
 * Fires as a projectile that blows up when its timer runs out, when it touches an Enemy,
 * DestroyableObject or Plattform collider on layer 9, or when it touches any layer in
 * explodeOnHitMask. Explode shakes the screen, spawns particles, then damages and pushes every
 * collider in the explosionArea sphere, or only the collider that was hit. A final blast hides the
 * projectile, turns off its collider and physics, and destroys it after waitingTimeToDestroy. The
 * shared hasExploded flag stops the timer and the triggers from finishing the projectile twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProjectileHitScript : MonoBehaviour {

	public float projectileDamage = 1f;
	public float hitForce = 200f;
	public bool getsDestroyedOnEnemyHit = true;
	public bool getsDestroyedOnTerrainHit = true;
	public bool explodesOften;
	public bool explodesOnEnemy = true;
	public float explosionTimer = 1f;
	private bool hasExploded;

	private ScreenShaker screenShaker;
	public float screenShakeTime = 0.3f;
	public float screenShakeAmount = 0.2f;

	public GameObject explosionArea;
	public GameObject explosionParticles;
	public float travelDamageFallOffPerUnit;
	public float explosionDamageFallOffPerUnit = 10f;
	private Vector3 spawnPosition;
	private Vector3 explosionPosition;
	public float waitingTimeToDestroy = 4f;

	public LayerMask damageMask;
	public LayerMask explodeOnHitMask;

	// Use this for initialization
	void Start () {
		screenShaker = GameObject.FindWithTag ("ScreenShaker").GetComponent<ScreenShaker> ();
		spawnPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// The timer keeps counting down after a hit. If no hit set hasExploded (explodesOften, or
		// an enemy hit that does not destroy the projectile), the timer still causes one final
		// explosion.
		explosionTimer -= Time.deltaTime;
		if (explosionTimer <= 0 && !hasExploded){
			hasExploded = true;
			Explode (null);
			DeactivateProjectile ();
			StartCoroutine (WaitAndDestroyProjectile ());
		}
	}

	void OnTriggerEnter(Collider other){
		// Turns the layer index into a single mask bit. For example, layer 9 becomes 512, which is
		// then tested against explodeOnHitMask.
		int otherLayerMask = 1 << other.gameObject.layer;
		if (other.tag == "Enemy" || other.tag == "DestroyableObject" || other.tag == "Plattform") {
			if (other.gameObject.layer == 9 && !hasExploded && explodesOnEnemy) {
				if (getsDestroyedOnEnemyHit) {
					hasExploded = true;
					Explode (other);
					DeactivateProjectile ();
					StartCoroutine (WaitAndDestroyProjectile ());
				} else {
					Explode (other);
				}
			}
		}
		if ((explodeOnHitMask.value & otherLayerMask) > 0 && !hasExploded) {
			// With explodesOften, the flag stays false, so each later mask hit explodes again.
			if (!explodesOften)
				hasExploded = true;
			Explode (other);
			if (getsDestroyedOnTerrainHit) {
				DeactivateProjectile ();
				StartCoroutine (WaitAndDestroyProjectile ());
			}
		}
	}

	public void Explode(Collider other) {
		if (screenShakeTime > 0) {
			screenShaker.ShakeScreen (screenShakeTime, screenShakeAmount);
		}
		if(explosionParticles)
		Instantiate (explosionParticles, this.transform.position, Quaternion.identity);
		if (explosionArea) {
			SphereCollider explosionCollider = explosionArea.GetComponent<SphereCollider> ();
			// Only colliders on damageMask layers are collected. They are taken from a sphere at
			// the explosionArea object's position, using the radius value set on its
			// SphereCollider.
			Collider[] hitColliders = Physics.OverlapSphere (explosionCollider.transform.position, explosionCollider.radius, damageMask);
			for(int i = 0; i < hitColliders.Length; i++) {
				HitEnemy (hitColliders [i]);
			}
		} else if (other) {
			HitEnemy (other);
		}

	}

	private void HitEnemy (Collider other){
		if (other) {
			if (other.tag == "Enemy" || other.tag == "DestroyableObject") {
				HealthScript health = other.transform.gameObject.GetComponent<HealthScript> ();
				if (health) {
					float distanceTravelled = Vector3.Distance (spawnPosition, this.transform.position);
					float distance = Vector3.Distance (this.transform.position, other.transform.position);
					float damage = projectileDamage;
					// Each fall-off is a percentage of base damage per unit. For example, damage
					// 1, travelled 0, distance 2 and explosion fall-off 10 gives 1 - 0.2 = 0.8.
					damage -= projectileDamage *( distanceTravelled * travelDamageFallOffPerUnit / 100);
					damage -= projectileDamage *( distance * explosionDamageFallOffPerUnit / 100);
					double damageRounded = System.Math.Round(damage, 2);
					damage = (float) damageRounded;
					health.ApplyDamage (damage);
				}
			}
			if (other.attachedRigidbody) {
				Debug.Log ("Applying Force to " + other.gameObject.name);
				// The push points away from the projectile. If both positions are equal, the
				// normalized vector is zero and no force is applied.
				Vector3 direction = (other.transform.position - this.transform.position);
				other.attachedRigidbody.AddForce (direction.normalized * hitForce);
			}
		}
	}

	/// <summary>
	/// Hides and stops the projectile but keeps the GameObject alive, so the destroy coroutine
	/// started next can still run its wait.
	/// </summary>
	public void DeactivateProjectile() {
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		if (renderers.Length > 0) {
			for (int i = 0; i < renderers.Length; i++) {
				renderers [i].enabled = false;
			}
		}
		Collider coll = GetComponent<Collider>();
		if (coll) {
			coll.enabled = false;
		}
		Rigidbody rb = GetComponent<Rigidbody>();
		if (rb) {
			rb.velocity = new Vector3(0, 0, 0);
			rb.isKinematic = true;
		}
	}


	public void RemoveProjectile (){
		Destroy (this.gameObject);
	}


	IEnumerator WaitAndDestroyProjectile () {
		yield return new WaitForSeconds(waitingTimeToDestroy);
		Destroy (this.gameObject);
	}
}
