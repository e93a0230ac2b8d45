/*
 * Performs an instant hitscan shot. Fire casts a ray from gunEnd along the player's facing with a
 * random spread and flashes a LineRenderer to the hit point or to full range. It then damages the
 * hit object's HealthScript with distance falloff and pushes its rigidbody and ImpactReceiver.
 * Finally it knocks the shooter back, shakes the screen and sets an animator flag. Initialize must
 * run before Fire to cache the LineRenderer, screen shaker, player and parent Animator;
 * RaycastAbility calls it and then fills the hidden fields.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class RaycastShootTriggerable : MonoBehaviour
{
	public Transform gunEnd;

	//Hidden from the inspector but set in code
	[HideInInspector]
	public LineRenderer laserLine;

	[HideInInspector]
	public float minSpreadAngle;

	[HideInInspector]
	public LayerMask myLayerMask;

	[HideInInspector]
	public string abilityName = string.Empty;

	[HideInInspector]
	public float gunDamage = 1f;

	[HideInInspector]
	public float weaponRange = 50f;

	[HideInInspector]
	public float hitForce = 100f;

	[HideInInspector]
	public float hitForceSelf = 100f;

	[HideInInspector]
	public float screenShakeTime = 1f;

	[HideInInspector]
	public float screenShakeAmount = 0.2f;

	[HideInInspector]
	public float maxSpreadAngle = 6f;

	[HideInInspector]
	public float damageFallOffPerUnit = 10f;

	private ScreenShaker screenShakerObj;
	/// <summary>
	/// The wait object is cached so every shot reuses one, and the laser stays visible for 0.1
	/// seconds.
	/// </summary>
	private WaitForSeconds shotDuration = new WaitForSeconds(.1f);

	private GameObject player;

	private Animator anim;

	public string animatorParameter;

	public void Initialize()
	{
		laserLine = GetComponent<LineRenderer>();
		screenShakerObj = GameObject.FindWithTag("ScreenShaker").
			GetComponent<ScreenShaker>();
		player = GameObject.FindWithTag ("Player");
		anim = GetComponentInParent<Animator> ();
	}

	public void Fire()
	{
		Vector3 rayOrigin = gunEnd.transform.position;

		// The coroutine shows the line now and hides it after shotDuration, while the rest of Fire
		// carries on.
		StartCoroutine (ShotEffect ());

		laserLine.SetPosition (0, gunEnd.position);

		RaycastHit hit;
		float spread = Random.Range(minSpreadAngle, maxSpreadAngle);

		if (Random.Range(-1f, 1f) < 0f)
		{
			spread *= -1f;
		}

		Vector3 direction;

		// The right side rotates +x by spread and the left side rotates -x by the negated spread,
		// so a positive spread tilts the ray upward on either side.
		if (player.transform.localScale.x > 0)
		{
			direction = Quaternion.Euler(0, 0, spread) *
				new Vector3(1, 0, 0);
		}
		else
		{
			direction = Quaternion.Euler(0, 0, -spread) *
				new Vector3(-1, 0, 0);
		}

		//Hit
		if (Physics.Raycast(rayOrigin, direction, out hit, weaponRange, myLayerMask))
		{
			laserLine.SetPosition(1, hit.point);

			HealthScript health = hit.transform.gameObject.GetComponentInParent<HealthScript>();

			if (health != null)
			{
                float distance = Vector3.Distance(gunEnd.position, hit.point);
                // Damage drops by damageFallOffPerUnit percent per unit of distance: gunDamage 1,
                // falloff 10 and distance 4 give 1 * (1 - 0.4) = 0.6, which is then rounded to two
                // decimals.
                float calculatedDamage = gunDamage * (1f - distance * damageFallOffPerUnit / 100);
                calculatedDamage = (float)System.Math.Round(calculatedDamage, 2);
                health.ApplyDamage( calculatedDamage);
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
			// On a miss, the line ends at full weapon range along the aimed direction.
			laserLine.SetPosition(1, gunEnd.transform.position + (direction * weaponRange));
		}

		//Knockback on self
		ImpactReceiver myImpactReceiver = GetComponentInParent<ImpactReceiver>();

		// Knockback on the shooter points opposite the player's x scale.
		myImpactReceiver.AddImpact(
			new Vector3(-player.transform.localScale.x, 0, 0), 
			hitForceSelf);

		screenShakerObj.ShakeScreen(screenShakeTime, screenShakeAmount);

		if (anim)
		{
			anim.SetBool(animatorParameter, true);
		}
	}

	private IEnumerator ShotEffect()
	{
		laserLine.enabled = true;

		yield return shotDuration;

		laserLine.enabled = false;
	}

	public void ShowAbilityName()
	{
		//Set the ability name text
		TextMeshProUGUI weaponText = GameObject.Find("WeaponText").
			GetComponent<TextMeshProUGUI>();

		weaponText.GetComponent<Animator>().SetBool("ShowText", true);

		weaponText.text = abilityName;
	}

	/// <summary>
	/// Enabling the component writes abilityName into the WeaponText UI and starts its ShowText
	/// animation.
	/// </summary>
	void OnEnable()
	{
		ShowAbilityName();
	}
}
