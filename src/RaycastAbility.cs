/*
 * Configures a hitscan weapon. Initialize finds the RaycastShootTriggerable on the given object,
 * lets it cache its scene references, then copies this asset's tuning values onto it.
 * TriggerAbility makes it fire.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/RaycastAbility")]
public class RaycastAbility : Ability
{
	public Material laserMaterial;
	public LayerMask myLayerMask;
	public float minSpreadAngle;

	public float gunDamage = 1f;
	public float weaponRange = 10f;
	public float hitForce = 100f;
	public float hitForceSelf = 40f;
	public float screenShakeTime = 1f;
	public float screenShakeAmount = 0.2f;
	public float maxSpreadAngle = 6f;
	public float damageFallOffPerUnit = 10f;

	private RaycastShootTriggerable rcShoot;

	public override void Initialize (GameObject obj)
	{
		rcShoot = obj.GetComponent<RaycastShootTriggerable>();

		//Call logic start stuff
		rcShoot.Initialize();

		//Setup the new values
		rcShoot.abilityName = aName;
		rcShoot.gunDamage = gunDamage;
		rcShoot.weaponRange = weaponRange;
		rcShoot.hitForce = hitForce;
		rcShoot.hitForceSelf = hitForceSelf;
		rcShoot.laserLine.material = laserMaterial;
		rcShoot.screenShakeTime = screenShakeTime;
		rcShoot.screenShakeAmount = screenShakeAmount;
		rcShoot.minSpreadAngle = minSpreadAngle;
		rcShoot.maxSpreadAngle = maxSpreadAngle;
		rcShoot.damageFallOffPerUnit = damageFallOffPerUnit;
		rcShoot.myLayerMask = myLayerMask;
	}

	public override void TriggerAbility ()
	{
		// Fires directly; no cooldown is applied here.
		rcShoot.Fire();
	}
}
