/*
 * Drives an automatic hitscan laser. Update counts shootCooldown down, calls Fire each time it
 * drops below zero, and resets it to maxShootCooldown. Fire casts a ray from gunEnd at shootAngle
 * plus a random spread and flashes the LineRenderer to the hit point or full range. It damages any
 * HealthScript with distance falloff clamped at zero and pushes the hit rigidbody and
 * ImpactReceiver. It also applies self knockback when a parent ImpactReceiver exists, and shakes
 * the screen. Start must run first to cache the LineRenderer and screen shaker.
 */
using UnityEngine;
using System.Collections;

public class UFOLaser : MonoBehaviour
{
	public Transform gunEnd;
	public LineRenderer laserLine;
	public LayerMask myLayerMask;
	public GameObject myUFO;
	public float minSpreadAngle;
	public float hitForceSelf;

	private ScreenShaker screenShakerObj;

	public float gunDamage = 1f;
	public float weaponRange = 50f;
	public float hitForce = 50f;
	public float screenShakeTime = 1f;
	public float screenShakeAmount = 0.2f;
	public float shootAngle = 270f;
	public float maxSpreadAngle = 6f;
	public float damageFallOffPerUnit = 10f;
	public float maxShootCooldown = 1f;

	private float shootCooldown = 0f;
	/// <summary>
	/// The laser line stays visible for 0.07 seconds per shot.
	/// </summary>
	private WaitForSeconds shotDuration = new WaitForSeconds(.07f);

	private void Start()
	{
		laserLine = GetComponent<LineRenderer>();
		screenShakerObj = GameObject.FindWithTag("ScreenShaker").
			GetComponent<ScreenShaker>();
		// Starting the countdown full delays the first shot by maxShootCooldown seconds.
		shootCooldown = maxShootCooldown;
	}

	private void Update()
	{
		shootCooldown -= Time.deltaTime;
		if (shootCooldown < 0f)
		{
			Fire();
			shootCooldown = maxShootCooldown;
		}
	}

	public void Fire()
	{
		Vector3 rayOrigin = gunEnd.transform.position;

		StartCoroutine (ShotEffect ());

		laserLine.SetPosition (0, gunEnd.position);

		RaycastHit hit;
		// The spread size lies between min and max, and its sign is then picked at random.
		float spread = Random.Range(minSpreadAngle, maxSpreadAngle);

		if (Random.Range(-1f, 1f) < 0f)
		{
			spread *= -1f;
		}

		Vector3 direction;

		// The UFO's x scale picks the base direction; with shootAngle 270 and no spread, +x
		// rotated by 270° points straight down.
		if (myUFO.transform.localScale.x > 0)
		{
			direction = Quaternion.Euler(0, 0, shootAngle + spread) *
				new Vector3(1, 0, 0);
		}
		else
		{
			direction = Quaternion.Euler(0, 0, shootAngle - spread) *
				new Vector3(-1, 0, 0);
		}

		//Hit
		if (Physics.Raycast(rayOrigin, direction, out hit, weaponRange, myLayerMask))
		{
			// On a hit, the line ends at the hit point.
			laserLine.SetPosition(1, hit.point);

			HealthScript health = hit.transform.gameObject.GetComponentInParent<HealthScript>();

			if (health != null)
			{
				float distance = Vector3.Distance(gunEnd.position, hit.point);
				// Damage falls linearly with distance, down to 0. Example: gunDamage 1, falloff 10
				// and distance 4 give 1 * (1 - 0.4) = 0.6.
				float calculatedDamage = Mathf.Max(0f, gunDamage * (1f - distance * damageFallOffPerUnit / 100));
				calculatedDamage = (float)System.Math.Round(calculatedDamage, 2);
				health.ApplyDamage(calculatedDamage);
			}

			if (hit.rigidbody != null)
			{
				hit.rigidbody.AddForce(-hit.normal * hitForce);
			}

			//Reduce knockback on enemy if they have an ImpactReceiver script
			if (hit.transform.gameObject.GetComponent<ImpactReceiver>() != null)
			{
				ImpactReceiver enemyReceiver = hit.transform.gameObject.GetComponent<ImpactReceiver>();
				enemyReceiver.AddImpact(-hit.normal, hitForce);
			}
		}
		else //If miss
		{
			laserLine.SetPosition(1, gunEnd.transform.position + (direction * weaponRange));
		}

		//Reduce knockback on self if I have an ImpactReceiver script
		ImpactReceiver myImpactReceiver = GetComponentInParent<ImpactReceiver>();

		// Self knockback is skipped when no ImpactReceiver is found on this object or its parents.
		if (myImpactReceiver)
		{
			myImpactReceiver.AddImpact(new Vector3(-myUFO.transform.localScale.x, 0, shootAngle),
				hitForceSelf);
		}

		screenShakerObj.ShakeScreen(screenShakeTime, screenShakeAmount);
	}

	private IEnumerator ShotEffect()
	{
		laserLine.enabled = true;

		yield return shotDuration;

		laserLine.enabled = false;
	}
}
