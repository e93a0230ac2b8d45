/*
 * Base asset for abilities: a subclass binds to a GameObject in Initialize, then TriggerAbility
 * runs the effect on each use.
 */
using UnityEngine;

public abstract class Ability : ScriptableObject
{
	public string aName = "New Ability";
	public float aBaseCooldown = 1f;

	public Sprite aSprite;
	public AudioClip aSound;

	public enum AbilityValue
	{
		Normal,
		Rare,
		Epic
	}

	public AbilityValue abilityValue;

	//Handles initalization
	public abstract void Initialize(GameObject obj);

	//Handles ability triggering
	public abstract void TriggerAbility();
}
