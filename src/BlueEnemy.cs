/*
 * Drives an enemy that chases whatever in its detection layers enters a circle around it, and
 * otherwise patrols between randomly chosen points, pausing at each. Each frame Update picks chase
 * or patrol, turns with Flip to face its goal and moves with MoveTowards. While chasing, a scaled
 * box deals contact damage to the linked Player. TakeDamage and Die spend health, shake the camera
 * and, on death, reward the Player.
 */
using UnityEngine;

public class BlueEnemy : MonoBehaviour
{
    [SerializeField]
    internal float health;
    [SerializeField]
    internal byte damage;

    [SerializeField]
    internal GameObject deathEffect;
    [SerializeField]
    internal CameraShaker cameraShaker;
    [SerializeField]
    internal Transform boxCollider;
    [SerializeField]
    internal float boxWidth;
    [SerializeField]
    internal float boxHeight;
    [SerializeField]
    internal MaterialTintColor materialTintColor;


    [SerializeField]
    internal Player play;

    [SerializeField]
    internal Transform[] patrolPos;    
    [SerializeField]
    internal float speed;
    [SerializeField]
    internal float chaseSpeed;
    [SerializeField]
    internal float detectPlayerArea;
    [SerializeField]
    internal float startWaitTime;
    [SerializeField]
    internal LayerMask whatCanBeDetected;

    /// <summary>
    /// Found by the Player tag once in Start. The chase follows it, while contact damage goes to
    /// the serialized play reference.
    /// </summary>
    internal Transform playerTransform;
    internal bool isFacingRight;
    /// <summary>
    /// Index into patrolPos of the current target; patrolPos needs at least one point, or indexing
    /// it in Update throws.
    /// </summary>
    internal int randomPos;
    internal float waitTime;


    void Start()
    {
        randomPos = Random.Range(0, patrolPos.Length);
        waitTime = startWaitTime;
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    private void Update()
    {
        bool detectPlayer = Physics2D.OverlapCircle(transform.position, detectPlayerArea,whatCanBeDetected);
        
        if (detectPlayer == true)
        {
            

            // The hit box scales with the object, e.g. width 1 and height 0.5 at scale (2, 2) give
            // a 2 by 1 box.
            Vector2 boxSize = new Vector2(boxWidth * transform.localScale.x, boxHeight * transform.localScale.y);
            bool hitplayer = Physics2D.OverlapBox(boxCollider.position, boxSize, 0.0f, whatCanBeDetected);
            if (hitplayer)
            {
                // Damage is dealt on every frame the box overlaps; there is no cooldown here.
                play.TakeDamage(damage);
            }

            if (!isFacingRight && playerTransform.position.x > transform.position.x)
            {
                Flip();
            }

            if (isFacingRight && playerTransform.position.x < transform.position.x)
            {
                Flip();
            }

            transform.position = Vector2.MoveTowards(transform.position, playerTransform.position, chaseSpeed * Time.deltaTime);
        }
        else
        {
            Vector2 pos = patrolPos[randomPos].position;

            if (!isFacingRight && patrolPos[randomPos].position.x > transform.position.x)
            {
                Flip();
            }   

            if (isFacingRight && patrolPos[randomPos].position.x < transform.position.x)
            {
                Flip();
            }   

            transform.position = Vector2.MoveTowards(transform.position, pos, speed * Time.deltaTime);
            // Within 0.2 units the point counts as reached and waitTime runs down. With
            // startWaitTime 2 the enemy waits about two seconds, then draws a new index, which may
            // be the same point.
            if (Vector2.Distance(transform.position, pos) < 0.2f)
            {
                if (waitTime <= 0)
                {
                    randomPos = Random.Range(0, patrolPos.Length);
                    waitTime = startWaitTime;
                }
                else
                {
                    waitTime -= Time.deltaTime;
                }
            }
        }
    }
    internal void TakeDamage(float damage)
    {
        // Damage that reaches health kills.
        if (damage >= health)
        {
            Die();
        }
        else 
        {
            materialTintColor.SetTintColor(new Color(1, 0, 0, 1));
            health -= damage;
            StartCoroutine(cameraShaker.Shake(.1f, .12f));
        }
    }

    internal void Die()
    {
        cameraShaker.StartCoroutine(cameraShaker.Shake(.1f, .3f));
        Instantiate(deathEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
        // Destroy takes effect only after the frame, so the reward calls below it still run: three
        // coins and one health.
        play.InsertCoin(3);
        play.health += 1;
    }

    internal void Flip()
    {   
        // The flag must change together with the 180-degree turn, because the facing checks in
        // Update read it.
        isFacingRight = !isFacingRight; 
        transform.Rotate(0,180,0);
    }

    internal void DestroyBlueEnemy()
    {
        Destroy(gameObject);
    }
}
