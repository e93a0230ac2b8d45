/*
 * Tells the enemy or rat movement script on a parent to turn around when this trigger touches a
 * collider whose layer is in myLayerMask.
 */
using UnityEngine;

public class SwitchDirectionOnWall : MonoBehaviour {

    public LayerMask myLayerMask;
	void OnTriggerEnter(Collider other)
    {
        // Shifting 1 by the layer number gives that layer's bit, for example layer 8 → 256, which
        // is then tested against the mask.
        int layerBitMask = 1 << other.gameObject.layer;
        if((myLayerMask.value & layerBitMask) > 0)
        {
            // Collided with wall > flip direction
            EnemyMovementScript enemy = GetComponentInParent<EnemyMovementScript>();
            if(enemy != null)
            {
                enemy.WaitAndSwitchDirection();
            }
            RatMovementScript rat = GetComponentInParent<RatMovementScript>();
            if(rat != null)
            {
                rat.WaitAndSwitchDirection();
            }
            
        }
    }
}
