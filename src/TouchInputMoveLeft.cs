/*
 * Relays touch down and up on this object to the move-left flag of the Player-tagged
 * PlayerMovementScript; stay and exit do nothing, so only touch up clears it.
 */
using UnityEngine;

public class TouchInputMoveLeft : MonoBehaviour
{

    PlayerMovementScript playerScript;

    // Use this for initialization
    void Start()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerMovementScript>();
    }

    void OnTouchDown()
    {
        playerScript.OnPointerDownMoveLeft();
    }
    void OnTouchUp()
    {
        playerScript.OnPointerUpMoveLeft();
    }
    void OnTouchStay()
    {
    }
    void OnTouchExit()
    {
    }

}
