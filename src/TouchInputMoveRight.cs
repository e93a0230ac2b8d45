/*
 * Relays touch down and up on this object to the move-right flag of the Player-tagged
 * PlayerMovementScript; stay and exit do nothing, so only touch up clears it.
 */
using UnityEngine;

public class TouchInputMoveRight : MonoBehaviour
{

    PlayerMovementScript playerScript;

    // Use this for initialization
    void Start()
    {
        playerScript = GameObject.FindWithTag("Player").GetComponent<PlayerMovementScript>();
    }

    void OnTouchDown()
    {
        playerScript.OnPointerDownMoveRight();
    }
    void OnTouchUp()
    {
        playerScript.OnPointerUpMoveRight();
    }
    void OnTouchStay()
    {
    }
    void OnTouchExit()
    {
    }

}
