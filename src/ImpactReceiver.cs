/*
 * Gives a CharacterController a knock-back velocity that AddImpact accumulates and Update applies
 * and fades.
 */
using UnityEngine;

public class ImpactReceiver : MonoBehaviour {

    CharacterController character;
    public float mass = 3.0f;
    Vector3 impact = Vector3.zero;
    public float impactReduction = 5;

    // Use this for initialization
    void Start () {
        character = GetComponent<CharacterController>();
    }
	
	// Update is called once per frame
	void Update () {
        //Apply impact
        if (impact.magnitude > 0.2 && character.enabled)
            character.Move(impact * Time.deltaTime);

        // Removes impactReduction × deltaTime of the impact each frame, about 8% at 60 fps with
        // the default 5.
        impact = Vector3.Lerp(impact, Vector3.zero, impactReduction * Time.deltaTime);
    }

    public void AddImpact(Vector3 dir, float force)
    {
        dir.Normalize();
        if (dir.y < 0)
            dir.y = -dir.y;

        // Downward directions are flipped up first; force 30 at mass 3 adds 10 units per second.
        impact += (dir.normalized * force) / mass;
    }
}
