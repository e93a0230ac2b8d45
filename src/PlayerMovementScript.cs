/*
 * Moves the player side-scroller style on a CharacterController, from keyboard keys or from touch
 * flags set by the OnPointer methods. Each Update picks left, right or a gradual slowdown for x,
 * then adds gravity or grounds y. It handles jump and held jump, clears y on ceiling hits, moves,
 * then pins z to 0. Other scripts such as PlayerGroundChecker read currentMoveDirectionState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMovementScript : MonoBehaviour {

    public float runSpeed;
    public float slowingSpeed;
    public float jumpSpeed;
    public float gravity;

    Vector3 originalScale;
    bool isMovingLeft;
    bool isMovingRight;
    bool isJumping;

    float jumpHoldingTime;

    CharacterController controller;
    /// <summary>
    /// x is rebuilt every frame, but y carries over between frames, so falling speed builds up
    /// under gravity.
    /// </summary>
    public Vector3 moveDirection = Vector3.zero;
    bool wasInTheAir;
    float lastXValue;
    float t;
    float ceilingTouchCooldown;

    public enum MoveState
    {
        Left,
        Right,
        Stop
    }
    public MoveState currentMoveDirectionState = MoveState.Stop;


    /// <summary>
    /// How long a jump must be held in the air before the gravity switch in Jump happens.
    /// </summary>
    float jumpHoldingTimeMax = 0.1f;

    float initialGravity;
    float highJumpGravity;
    bool jumpedHigher;
    Animator anim;

	// Use this for initialization
	void Start () 
	{
        controller = GetComponent<CharacterController>();

        originalScale = transform.localScale;

        anim = GetComponent<Animator>();

        initialGravity = gravity;
        highJumpGravity = 40;
	}
	
    
	// Update is called once per frame
	void Update ()
	{

        
        moveDirection.x = 0;
        
        // Left wins when both directions are pressed; keyboard keys and touch flags act the same.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || isMovingLeft)
        {
            MoveLeft();
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) || isMovingRight)
        {
            MoveRight();
        }
        else
        {
            SlowDown();
        }



        //Make it move 10 meters per second instead of 10 meters per frame...
        moveDirection = transform.TransformDirection(moveDirection);
        // Only x is scaled by runSpeed; y already holds units per second from gravity and
        // jumpSpeed.
        moveDirection.x *= runSpeed;


        //Applying gravity
        if (!controller.isGrounded)
        {

            // Falling uses 1.3 × gravity, so descents are quicker than rises.
            if(moveDirection.y < 0)
                moveDirection.y -= gravity * 1.3f * Time.deltaTime;
            else
                moveDirection.y -= gravity * Time.deltaTime;

            wasInTheAir = true;
        }
        else
        {
            moveDirection.y = 0;

            anim.SetBool("Jump", false);
        }

        //Jump
        //If jump = true and we don't jump higher already = we start holding to jump even higher
        if (Input.GetKey(KeyCode.Space) || isJumping)
        {
            Jump();
        }

        //Collision flags
        if (((controller.collisionFlags & CollisionFlags.Above) != 0) && ceilingTouchCooldown <= 0)
        {
            moveDirection.y = 0;
            ceilingTouchCooldown = 0.2f;
        }
        else
            ceilingTouchCooldown -= Time.deltaTime;


        //Animator
        anim.SetFloat("speed", Mathf.Abs(moveDirection.x));


        //Move controller
        controller.Move(moveDirection * Time.deltaTime);

        //Dirty fix to lock it to Z axis
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
    }

    public void OnPointerDownMoveLeft()
    {
        isMovingLeft = true;
    }

    public void OnPointerUpMoveLeft()
    {
        isMovingLeft = false;
    }

    public void OnPointerDownMoveRight()
    {
        isMovingRight = true;
    }

    public void OnPointerUpMoveRight()
    {
        isMovingRight = false;
    }

    public void OnPointerDownJump()
    {
        isJumping = true;
    }

    public void OnPointerUpJump()
    {
        isJumping = false;
    }

    public void MoveLeft()
    {
        // Mirroring localScale.x turns the character to face left; MoveRight restores the original
        // scale.
        transform.localScale = new Vector3(-originalScale.x, originalScale.y, originalScale.z);
        moveDirection.x = -1;
        lastXValue = -1;
        // Resetting t makes a later SlowDown start from full speed in the last direction.
        t = 0;
        currentMoveDirectionState = MoveState.Left;
    }

    public void MoveRight()
    {
        transform.localScale = new Vector3(originalScale.x, originalScale.y, originalScale.z);
        moveDirection.x = 1;
        lastXValue = 1;
        t = 0;
        currentMoveDirectionState = MoveState.Right;
    }

    private void SlowDown()
    {
        // t rises by slowingSpeed per second, so with slowingSpeed 4 the lerp from lastXValue
        // reaches 0 after 0.25 s; lastXValue starts at 0, so nothing drifts before the first move.
        t += Time.deltaTime * slowingSpeed;
        moveDirection.x = Mathf.Lerp(lastXValue, 0, t);
        currentMoveDirectionState = MoveState.Stop;
    }

    public void Jump ()
    {
        //Jump
        if (controller.isGrounded)
        {
            moveDirection.y = jumpSpeed;
            // Cancels a pending WaitAndResetGravity from the last jump so it cannot reset gravity
            // partway through this one.
            StopAllCoroutines();
            gravity = initialGravity;
            jumpHoldingTime = 0;
            jumpedHigher = false;

            anim.SetBool("Jump", true);
        }
        else
        {
            //Jump higher
            jumpHoldingTime += Time.deltaTime;
            // Holding 0.1 s in the air sets gravity to highJumpGravity once per jump; jumpedHigher
            // blocks repeats until the next grounded jump.
            if (jumpHoldingTime >= jumpHoldingTimeMax && !jumpedHigher)
            {
                jumpedHigher = true;
                gravity = highJumpGravity;
                // Restores initialGravity after 0.8 s even if the player has already landed; the
                // next jump cancels it.
                StartCoroutine(WaitAndResetGravity());
            }
        }
    }

    //Using this instead of updating gravity in Update function solves some problems
    IEnumerator WaitAndResetGravity()
    {
        yield return new WaitForSeconds(0.8f);

        gravity = initialGravity;
    }
    

    public MoveState GetPlayerDirection()
    {
        return currentMoveDirectionState;
    }

}
