/*
 * Shows dust particles while the player moves on ground by counting overlapping triggers whose
 * layer is in myLayerMask. Update hides the particles whenever the movement state is Stop.
 */
using UnityEngine;

public class PlayerGroundChecker : MonoBehaviour {

    public LayerMask myLayerMask;
    public int collidingObjCount;
    public GameObject myParticles;

    public PlayerMovementScript myMovementScript;
    
    // Use this for initialization
	void Start () {
        myParticles.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (myMovementScript.currentMoveDirectionState == PlayerMovementScript.MoveState.Stop)
        {
            myParticles.SetActive(false);
        }
        else if (collidingObjCount > 0)
        {
            myParticles.SetActive(true);
        }
            

	}


    
    void OnTriggerEnter(Collider other)
    {
        // Layer 8 becomes bit 256; the AND is non-zero only when that layer is ticked in the mask.
        int triggerLayer = 1 << other.gameObject.layer;
        if((myLayerMask.value & triggerLayer) > 0)
        {
            collidingObjCount++;
            myParticles.SetActive(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        int triggerLayer = 1 << other.gameObject.layer;
        if ((myLayerMask.value & triggerLayer) > 0)
        {
            collidingObjCount--;

            // Clamping at zero keeps an extra exit from driving the count negative.
            if(collidingObjCount <= 0)
            {
                collidingObjCount = 0;
                myParticles.SetActive(false);
            }
        }
    }

}
