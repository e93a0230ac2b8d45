/*
 * Walks an enemy left or right at a constant speed under gravity through its CharacterController,
 * and faces it by flipping the x scale. Direction comes from outside: SetMoveDirection changes it
 * at once, while WaitAndSwitchDirection flips it after a delay, with one flip pending at a time.
 * Start caches the controller, so Update and Jump rely on it having run.
 */
using System.Collections;
using UnityEngine;

public class EnemyMovementScript : MonoBehaviour {

    public enum MoveState
    {
        Left,
        Right
    }
    public MoveState currentMoveDirection;

    public float speed = 3f;
    public float gravity = 20f;
    public float jumpSpeed = 8f;
    public float switchDirectionWaitTime = 0.1f;

    private CharacterController controller;
    private Vector3 originalScale;
    private Vector3 moveDirection;
    private bool isSwitchingDirection;
    private bool movementStopped;

    // Use this for initialization
    void Start () {
        controller = GetComponent<CharacterController>();
        originalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update () {
        if (movementStopped)
            return;

        // Facing follows the x scale sign, which the enemy weapons read.
        if (currentMoveDirection == MoveState.Right)
        {
            moveDirection.x = speed;
            transform.localScale = new Vector3(Mathf.Abs(originalScale.x), originalScale.y, originalScale.z);
        }
        else
        {
            moveDirection.x = -speed;
            transform.localScale = new Vector3(-Mathf.Abs(originalScale.x), originalScale.y, originalScale.z);
        }

        // Fall speed builds each frame: with gravity 20 at 1/60 s it drops by about 0.33 a frame,
        // reaching -1 after three airborne frames. It is cleared only once the Move reports
        // ground, so it does not keep growing while walking.
        moveDirection.y -= gravity * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);

        if (controller.isGrounded && moveDirection.y < 0)
        {
            moveDirection.y = 0;
        }
    }

    public void SetMoveDirection(MoveState direction)
    {
        currentMoveDirection = direction;
    }

    /// <summary>
    /// Calls while a switch is pending are ignored, so touching several wall colliders at once
    /// turns the enemy only once.
    /// </summary>
    public void WaitAndSwitchDirection()
    {
        if (!isSwitchingDirection)
        {
            isSwitchingDirection = true;
            StartCoroutine(SwitchDirection());
        }
    }

    IEnumerator SwitchDirection()
    {
        // Calls that come during this wait, 0.1 s by default, are dropped because the flag is
        // still set.
        yield return new WaitForSeconds(switchDirectionWaitTime);

        if (currentMoveDirection == MoveState.Right)
            currentMoveDirection = MoveState.Left;
        else
            currentMoveDirection = MoveState.Right;

        isSwitchingDirection = false;
    }

    public void StopMovement()
    {
        // Nothing clears this flag, so a stopped enemy stays stopped.
        movementStopped = true;
    }

    public void Jump()
    {
        if (controller.isGrounded)
        {
            // With the defaults, 8 up against gravity 20 reaches the top of the jump after 0.4 s.
            moveDirection.y = jumpSpeed;
        }
    }
}
