/*
 * Relays touch down and up on this object to the jump flag of the Player-tagged
 * PlayerMovementScript; stay and exit do nothing, so only touch up clears it.
 */
using UnityEngine;

public class TouchInputJump : MonoBehaviour
{

    PlayerMovementScript playerScript;

	// Use this for initialization
	void Start ()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerMovementScript>();
    }

    void OnTouchDown()
    {
        playerScript.OnPointerDownJump();
    }
    void OnTouchUp()
    {
        playerScript.OnPointerUpJump();
    }
    void OnTouchStay()
    {
    }
    void OnTouchExit()
    {
    }

}
