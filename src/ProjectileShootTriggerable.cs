/*
 * Fires one or more physics projectiles from bulletSpawn when Launch is called. Each projectile is
 * aimed along the player's facing with a random spread; after the volley the player is pushed
 * back, the screen shakes and an animator flag is set. Start caches the player, screen shaker and
 * parent Animator, so Launch depends on Start having run. The hidden fields are set by code before
 * firing, and enabling the component shows abilityName in the WeaponText UI.
 */
using UnityEngine;
using TMPro;

public class ProjectileShootTriggerable : MonoBehaviour
{
	//Hidden from the inspector but set in code
	[HideInInspector]
	public Rigidbody projectile;

	[HideInInspector]
	public float angle;

	[HideInInspector]
	public float minSpreadAngle;

	[HideInInspector]
	public string abilityName = string.Empty;

	[HideInInspector]
	public float projectileForce = 250f;

	[HideInInspector]
	public float hitForceSelf = 250f;

	[HideInInspector]
	public float screenShakeTime = 1f;

	[HideInInspector]
	public float screenShakeAmount = 0.2f;

	[HideInInspector]
	public float maxSpreadAngle = 6f;

	[HideInInspector]
	public float movementBaseForce = 200f;

	[HideInInspector]
	public int numberOfBullets = 1;

	public Transform bulletSpawn;
	public GameObject bulletSpawnLightSprite;

	private GameObject player;
	private ScreenShaker screenShakerObj;
	private Animator anim;

	public string animatorParameter;
	public bool ignorePlayerDirection;

	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag ("Player");

		screenShakerObj = GameObject.FindWithTag("ScreenShaker").
			GetComponent<ScreenShaker> ();

		anim = GetComponentInParent<Animator> ();
	}
	
	public void Launch()
	{
		Vector3 rot = new Vector3 (0f, 0f, 0f);
		// Facing comes from the sign of the player's x scale, where negative means left.
		bool facingLeft = player.transform.localScale.x < 0;
		Quaternion quaternionZero = Quaternion.Euler(new Vector3(rot.x, rot.y, rot.z));

		// When facing left, each spawned projectile is rotated 180° around z unless
		// ignorePlayerDirection is set.
		if (facingLeft && !ignorePlayerDirection)
		{
			quaternionZero = Quaternion.Euler(new Vector3(rot.x, rot.y, rot.z + 180));
		}

		for (int i = 0; i < numberOfBullets; i++)
		{
			Rigidbody newProjectile = Instantiate(projectile, bulletSpawn.position, quaternionZero);
			                              
			if (bulletSpawnLightSprite)
			{
				Instantiate(bulletSpawnLightSprite, bulletSpawn.position, Quaternion.identity);
			}

			// The spread size lies between min and max, and a coin flip then picks its sign, so 4
			// becomes -4 half the time.
			float spread =  Random.Range(minSpreadAngle, maxSpreadAngle);

			if (Random.Range(-1f, 1f) < 0f)
			{
				spread *= -1f;
			}

			Vector3 direction;

			// Facing right rotates +x by angle plus spread, while facing left negates the angle
			// and rotates -x, so an angle of 30 aims upward on either side.
			if (player.transform.localScale.x > 0)
			{
				direction = Quaternion.Euler(0, 0, angle + spread) * 
					new Vector3(1, 0, 0);
			}
			else
			{
				direction = Quaternion.Euler(0, 0, -angle + spread) * 
					new Vector3(-1, 0, 0);
			}

			// Add velocity to the bullet
			newProjectile.AddForce(direction * projectileForce);

			//Add force based on player's direction to the bullet
			var moveDirectionBase =
				player.GetComponent<PlayerMovementScript>().GetPlayerDirection();

			// Running left or right adds a fixed horizontal push, so the shot carries the player's
			// movement.
			if (moveDirectionBase == PlayerMovementScript.MoveState.Left)
			{
				newProjectile.AddForce(new Vector3(-movementBaseForce, 0, 0));
			}

			if (moveDirectionBase == PlayerMovementScript.MoveState.Right)
			{
				newProjectile.AddForce(new Vector3(movementBaseForce, 0, 0));
			}
		}
		//Decide movement knockback
		ImpactReceiver myImpactReceiver = GetComponentInParent<ImpactReceiver>();

		// Knockback is applied once per Launch, not per bullet, opposite the x scale: a scale of 1
		// pushes the player along -x.
		myImpactReceiver.AddImpact(new Vector3(-player.transform.localScale.x, 0, 0), 
									hitForceSelf);

		screenShakerObj.ShakeScreen(screenShakeTime, screenShakeAmount);

		if (anim)
		{
			anim.SetBool(animatorParameter, true);
		}
	}

	public void ShowAbilityName()
	{
		//Set the ability name text
		TextMeshProUGUI weaponText = GameObject.Find("WeaponText").
			GetComponent<TextMeshProUGUI>();
		weaponText.GetComponent<Animator>().SetBool("ShowText", true);
		weaponText.text = abilityName;
	}

	void OnEnable()
	{
		ShowAbilityName();
	}
}
