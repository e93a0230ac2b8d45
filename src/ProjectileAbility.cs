/*
 * Holds projectile weapon settings as an asset. Initialize copies each setting into the
 * ProjectileShootTriggerable on the weapon object and keeps that component. TriggerAbility then
 * asks it to launch. Changes to the asset made after Initialize reach the launcher only when
 * Initialize runs again.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Abilities/ProjectileAbility")]
public class ProjectileAbility : Ability
{
	public Rigidbody projectile;
	public float angle;
	public float minSpreadAngle;

	public float projectileForce = 250f;
	public float hitForceSelf = 250f;
	public float screenShakeTime = 1f;
	public float screenShakeAmount = 0.2f;
	public float maxSpreadAngle = 6f;
	public float movementBaseForce = 200f;
	public int numberOfBullets = 1;

	/// <summary>
	/// One launcher per asset: if the same asset is initialized on two weapons, the last one gets
	/// every trigger.
	/// </summary>
	private ProjectileShootTriggerable launcher;

	public override void Initialize (GameObject obj)
	{
		// The weapon object must carry a ProjectileShootTriggerable. Otherwise this is null and
		// the next line throws.
		launcher = obj.GetComponent<ProjectileShootTriggerable>();

		//Setup the new values
		launcher.abilityName = aName;
		launcher.projectile = projectile;
		launcher.angle = angle;
		launcher.minSpreadAngle = minSpreadAngle;
		launcher.projectileForce = projectileForce;
		launcher.hitForceSelf = hitForceSelf;
		launcher.screenShakeTime = screenShakeTime;
		launcher.screenShakeAmount = screenShakeAmount;
		launcher.maxSpreadAngle = maxSpreadAngle;
		launcher.movementBaseForce = movementBaseForce;
		launcher.numberOfBullets = numberOfBullets;
	}

	/// <summary>
	/// Only valid after Initialize, since launcher is assigned there.
	/// </summary>
	public override void TriggerAbility ()
	{
		launcher.Launch();
	}
}
