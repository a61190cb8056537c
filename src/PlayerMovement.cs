/*
 * Applies the player's motion to its Rigidbody2D on request: take-off and held jump, walking with
 * facing flips, a cap on wall-slide speed and a timed wall-jump flag. The input code reads and
 * sets the state kept here (isJumping, wallSliding, wallJump) and decides when each call happens.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    private Player player;
    internal bool isJumping;
    internal float jumpTimeCounter; 
    internal Quaternion takeOfEffectRotation;
    internal bool wallJump;
    internal bool isTouchingFront; 
    internal bool wallSliding; 
    internal bool isFacingRight = true;
    void Start()
    {
    }
    internal void TakeOf()
    {
        takeOfEffectRotation.eulerAngles = new Vector3(-90, 0);
        Instantiate(player.takeOfEffect, player.groundCheck.position, takeOfEffectRotation);

        player.animator.SetTrigger("TakeOf");
        isJumping = true;
        jumpTimeCounter = player.jumpTime;
        // Take-off starts at jumpForce / 2.5, e.g. 10 gives 4. Jumping then sets the full
        // jumpForce each frame while jumpTimeCounter lasts.
        player.rb.velocity = Vector2.up * player.jumpForce/2.5f;
    }

    internal void Jumping()
    {
        if (jumpTimeCounter > 0)
        {
            // The whole velocity is replaced, so horizontal speed is zero while the jump is held.
            player.rb.velocity = Vector2.up * player.jumpForce;
            jumpTimeCounter -= Time.deltaTime;
        }
        else
        {
            NotJumping();
        }
    }

    internal void NotJumping()
    {
        isJumping = false;
    }

    internal void MoveToRight(float speed)
    {
        FlipToRight();
        IncreaseMoveSpeed(speed);
    }

    internal void MoveToLeft(float speed)
    {
        FlipToLeft();
        DecreaseMoveSpeed(speed);
    }

    internal void StopXMove()
    {
        player.rb.velocity = new Vector2(0, player.rb.velocity.y);
    }

    internal void IncreaseMoveSpeed(float speed)
    {
        player.rb.velocity = new Vector2(speed, player.rb.velocity.y);
    }

    internal void DecreaseMoveSpeed(float speed)
    {
        player.rb.velocity = new Vector2(-speed, player.rb.velocity.y);
    }

    internal void Sliding()
    {
        // Only downward speed is capped: with wallSlidingSpeed 2, a fall at -5 becomes -2, while
        // upward velocity is unchanged.
        player.rb.velocity = new Vector2(player.rb.velocity.x, Mathf.Clamp(player.rb.velocity.y, -player.wallSlidingSpeed, float.MaxValue));
    }

    internal void WallJump()
    {
        SetWallJump(true);
        // wallJump stays true for player.wallJumpTime seconds. Invoke finds the reset by method
        // name, so renaming SetWallJumpToFalse breaks it.
        Invoke("SetWallJumpToFalse", player.wallJumpTime);
    }

    internal bool GetWallSliding()
    {
        return wallSliding;
    }
    internal void SetWallSliding(bool value)
    {
        wallSliding = value;
    }

    internal void SetWallJump(bool value)
    {
        wallJump = value;
    }

    internal void SetWallJumpToFalse()
    {
        wallJump = false;
    }

    internal bool GetWallJump()
    {
        return wallJump;
    }

    internal void FlipToRight()
    {
        if (!isFacingRight)
        {
            Flip();
        }
    }

    internal void FlipToLeft()
    {
        if (isFacingRight)
        {
            Flip();
        }
    }

    internal void Flip()
    {
        isFacingRight = !isFacingRight;
        // isFacingRight starts true and must track the 180-degree rotation, so that FlipToRight
        // and FlipToLeft turn only when needed.
        transform.Rotate(0, 180, 0);
    }
}
