/*
 * Answers ground and wall contact queries by overlapping circles at the Player's groundCheck and
 * frontCheck transforms, using the radii and layer masks stored on Player.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    [SerializeField] private Player player;

    internal bool isGrounded()
    {
        return Physics2D.OverlapCircle(player.groundCheck.position, player.groundCheckRadius, player.whatIsGrounded);
    }

    internal bool isTouchingFront()
    {
        return Physics2D.OverlapCircle(player.frontCheck.position, player.wallCheckRadius, player.whatIsWall);
    }
}
