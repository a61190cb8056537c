/*
 * Controls a ground enemy that patrols by velocity, turns at ledges, and switches to chasing and
 * shooting when a line cast ahead of it meets a target layer. Each Update first applies a sideways
 * knockback if a hit circle on either side overlaps something. It then casts the edge and chase
 * lines and picks chase, turn or patrol, in that priority. TakeDamage drains health, and Die
 * rewards the linked Player.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField]
    internal float health;
    [SerializeField]
    internal byte damage;
    [SerializeField]
    internal float normalSpeed;
    [SerializeField]
    internal float chasingSpeed;
    [SerializeField]
    internal float stoppingDistance;
    [SerializeField]
    internal float retreatDistance;
    [SerializeField]
    internal GameObject deathEffect;
    [SerializeField]
    internal Player play;
    [SerializeField]
    internal CameraShaker cameraShaker;

    [SerializeField]
    internal Transform getLeftHitArea;
    [SerializeField]
    internal Transform getRightHitArea;
    [SerializeField] 
    internal Transform enemyEdgeCheck;
    [SerializeField]
    internal Transform detectPlayerArea;

    [SerializeField]
    internal float areaCheck;

    [SerializeField]
    internal Transform player;
    [SerializeField]
    internal float TimeBetweenShoots;
    [SerializeField]
    internal GameObject projectShoot;
    [SerializeField]
    internal LayerMask whatEnemyEdgeCheckCanHit;
    [SerializeField]
    internal LayerMask whatEnemyWillChase;

    [SerializeField]
    internal float hitAreaRadius;
    [SerializeField]
    internal LayerMask whatCanHit;

    [SerializeField]
    internal MaterialTintColor materialTintColor;

    internal bool isFacingRight;

    internal float timeBtwShoots;

    internal Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Requires an object tagged Player in the scene; it replaces whatever transform was
        // serialized into player.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        // The first shot waits a full interval instead of firing at once.
        timeBtwShoots = TimeBetweenShoots;
    }

    public void TakeDamage(float damage)
    {
        // A blow larger than the remaining health kills outright. An exact match goes through the
        // subtraction, e.g. health 3 and damage 3 leave 0 and reach the second Die. Zero or
        // negative damage changes nothing.
        if (damage > health)
        {
            Die();
            return;
        }
        if(damage > 0)
        {
            cameraShaker.StartCoroutine(cameraShaker.Shake(.1f, .12f));
            health -= damage;
            materialTintColor.SetTintColor(new Color(1, 0, 0, 1));

            if(health <= 0)
            {
                Die(); 
            }
        }
    }

    void Update()
    {
        // Facing right, a left-side touch sets x velocity to +3 and a right-side touch to -3;
        // facing left reverses both signs. If both circles touch, only the left one is handled.
        bool getLeftHitTouch = Physics2D.OverlapCircle(getLeftHitArea.position, hitAreaRadius, whatCanHit);
        bool getRightHitTouch = Physics2D.OverlapCircle(getRightHitArea.position, hitAreaRadius, whatCanHit);

        Vector3 edgeCheck = enemyEdgeCheck.position;

        if (!isFacingRight)
        {
            // The edge probe extends 0.3 units ahead in the facing direction; a hit on the edge
            // layers turns the enemy when it is not chasing.
            edgeCheck.x -= .3f;
        }
        else
        {
            edgeCheck.x += .3f;
        }

        bool getEnemyEdge = Physics2D.Linecast(enemyEdgeCheck.position, edgeCheck, whatEnemyEdgeCheckCanHit);

        Vector3 detectArea = detectPlayerArea.position;
        // The chase line extends areaCheck units in the facing direction.
        detectArea.x += isFacingRight ? areaCheck : -areaCheck;

        bool getEnemyWillChase = Physics2D.Linecast(detectPlayerArea.position,detectArea, whatEnemyWillChase);

        //Raycasts
        Debug.DrawLine(enemyEdgeCheck.position, edgeCheck, Color.blue);
        Debug.DrawLine(detectPlayerArea.position, detectArea, Color.blue);

        if (getLeftHitTouch)
        {
            if (isFacingRight)
            {
                rb.velocity = new Vector2(3, rb.velocity.y);
            }
            else
            {
                rb.velocity = new Vector2(-3, rb.velocity.y);
            }
        }
        else if (getRightHitTouch)
        {
            if (isFacingRight)
            {
                 rb.velocity = new Vector2(-3, rb.velocity.y);
            }
            else
            {
                rb.velocity = new Vector2(3, rb.velocity.y);
            }
        }

        if (getEnemyWillChase == true)
        {
            if (isFacingRight && player.position.x < transform.position.x)
            {
                Flip();
            }

            if (!isFacingRight && player.position.x > transform.position.x)
            {
                Flip();
            }
            // There are three ranges around the player. Beyond stoppingDistance the enemy closes
            // in, between the two distances it holds, and inside retreatDistance the negative step
            // makes MoveTowards move away. E.g. with stopping 4 and retreat 2, it advances at 5,
            // holds at 3 and backs off at 1.
            if(Vector2.Distance(transform.position, player.position) > stoppingDistance)
            {
                transform.position = Vector2.MoveTowards(transform.position, player.position, chasingSpeed * Time.deltaTime);
            }
            else if (Vector2.Distance(transform.position, player.position) < stoppingDistance && Vector2.Distance(transform.position, player.position) > retreatDistance)
            {
                transform.position = transform.position;
            }
            else if (Vector2.Distance(transform.position, player.position) < retreatDistance)
            {
                transform.position = Vector2.MoveTowards(transform.position, player.position, -chasingSpeed * Time.deltaTime);
            }
            
            // The shot timer counts down only while chasing, so it resumes where it stopped when a
            // new chase begins. Shots spawn at the right hit area with no rotation.
            if(timeBtwShoots <= 0)
            {
                Instantiate(projectShoot,getRightHitArea.position, Quaternion.identity);
                timeBtwShoots = TimeBetweenShoots;
            }
            else
            {
                timeBtwShoots -= Time.deltaTime;
            }
        }
        else if (getEnemyEdge)
        {
            // Edge turning is skipped while chasing, since the chase branch is checked first.
            Flip();
        }
        else if (isFacingRight)
        {
            // Patrol sets only the x velocity, keeping the current y from gravity.
            rb.velocity = new Vector2(normalSpeed, rb.velocity.y);
        }
        else if (!isFacingRight)
        {
            rb.velocity = new Vector2(-normalSpeed, rb.velocity.y);
        }

    }

    internal void Die()
    {
        cameraShaker.StartCoroutine(cameraShaker.Shake(.1f, .3f));
        Instantiate(deathEffect, transform.position, Quaternion.identity);
        Destroy(gameObject);
        // Death rewards one health and two coins; the Destroy above is deferred to the end of the
        // frame, so these lines still run.
        play.health +=1;
        play.InsertCoin(2);
    }

    internal void Flip()
    {
        isFacingRight = !isFacingRight; 
        // The flag must track the 180-degree rotation, because the edge and chase lines in Update
        // take their direction from it.
        transform.Rotate(0,180,0);
    }

    internal void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
