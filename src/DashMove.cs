/*
 * Runs the player's dash. RightMovement or LeftMovement spawn a ripple effect, set direction to 1
 * or 2 and shake the camera. While direction is non-zero, Player.Update calls Dashing each frame
 * instead of normal movement. Dashing moves the player at dashSpeed and spawns effects and pooled
 * after-images until dashTime runs out, then clears direction, resets the timer and stops the
 * body.
 */
using UnityEngine;

public class DashMove : MonoBehaviour
{
    [SerializeField] private Player player;

    internal float dashTime;
    /// <summary>
    /// 0 means no dash, 1 right and 2 left; Player.Update reads it through GetDirection.
    /// </summary>
    internal byte direction = 0;
    internal Quaternion dashEffectRotation;
    internal float lastImagePos;
    [SerializeField] internal GameObject rippleDashEffect;

    internal void Start()
    {
        // dashTime is a countdown copied from the Player; Dashing resets it from there after each
        // dash.
        dashTime = player.dashTime;
        dashEffectRotation = transform.rotation;
    }

    internal void RightMovement()
    {
        dashEffectRotation.eulerAngles = new Vector3(0, 0);
        CreateDashEffect();
        RightDirection();
        StartCoroutine(player.cameraShaker.Shake(.15f, .35f));
    }

    internal void LeftMovement()
    {
        dashEffectRotation.eulerAngles = new Vector3(0, 0);
        CreateDashEffect();
        LeftDirection();
        StartCoroutine(player.cameraShaker.Shake(.15f, .5f));
    }

    internal void CreateDashEffect()
    {
        Instantiate(rippleDashEffect, transform.position, dashEffectRotation);
    }

    internal void Dashing()
    {
        // When the countdown is spent, the dash ends in that frame with velocity zeroed, and no
        // movement call is made.
        if (dashTime <= 0)
        {
            player.animator.SetBool("isDashing", false);
            direction = 0;
            dashTime = player.dashTime;
            player.rb.velocity = Vector2.zero;
        }
        else
        {
            player.materialTintColor.SetTintColor(new Color(.1f, 1, 0, 0.25f));
            Instantiate(player.dashEffect, player.rb.position, dashEffectRotation);
            AfterImagePool.Instance.GetFromPool();
            lastImagePos = transform.position.x;
            dashTime -= Time.deltaTime;

            if (Mathf.Abs(transform.position.x - lastImagePos) > player.distanceBetweenImages)
            {
                AfterImagePool.Instance.GetFromPool();
                lastImagePos = transform.position.x;
            }

            if (direction == 1)
            {
                player.animator.SetBool("isDashing", true);
                player.playerMovement.MoveToRight(player.dashSpeed);
            }
            if (direction == 2)
            {
                player.animator.SetBool("isDashing", true);
                player.playerMovement.MoveToLeft(player.dashSpeed);
            }
        }
    }

    internal byte GetDirection()
    {
        return direction;
    }

    internal void RightDirection()
    {
        direction = 1;
    }

    internal void LeftDirection()
    {
        direction = 2;
    }
}
