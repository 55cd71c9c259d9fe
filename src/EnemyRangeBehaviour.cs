/*
 * Ranged enemy sharing the melee enemy's animator-driven pattern: a forward ray sets
 * PlayerSpotted, then patrol, chase and attack methods run by animator state path. In the attack
 * state it stands still, faces the target and fires arrows from the spawner object at most once
 * per fireRate seconds. Decoys are targeted ahead of the player, and a decoyed player is not
 * spotted.
 */
using UnityEngine;

public class EnemyRangeBehaviour : MonoBehaviour
{

    [SerializeField] private float movementSpeed;
    [SerializeField] private float chaseSpeed;
    [SerializeField] private int health;
    [SerializeField] private float attackRange;
    [SerializeField] private float fireRate;
    [SerializeField] private float visionLength;
    [SerializeField] private GameObject arrow;
    [SerializeField] private GameObject spawner;
    [SerializeField] private float stoppingFactor;

    private Rigidbody2D rigidbody;
    private Animator enemyFSM;
    private Vector2 movementDirection;
    private GameObject player;
    private float lastShot;
    private Vector3 raycastOrigin;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        enemyFSM = GetComponent<Animator>();
        movementDirection = Vector2.left;
        lastShot = 0f;
    }

    private void FixedUpdate()
    {
        // The ray starts one unit ahead along movementDirection at the enemy's own height.
        raycastOrigin = transform.position + new Vector3(1, 0f, 0f) * movementDirection.x;
        RaycastHit2D hit = Physics2D.Raycast(raycastOrigin, movementDirection, visionLength);

        if (hit.collider != null)
        {
            if (hit.collider.CompareTag("Decoy"))
            {
                player = hit.collider.gameObject;
                enemyFSM.SetBool("PlayerSpotted", true);
                return;
            }
            if (hit.collider.CompareTag("Player"))
            {
                player = hit.collider.gameObject;
                if (player.GetComponent<CharacterController2D>().IsDecoyed == false)
                {
                    enemyFSM.SetBool("PlayerSpotted", true);
                }
            }
            else
            {
                enemyFSM.SetBool("PlayerSpotted", false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PatrolLimit"))
        {
            rigidbody.velocity *= stoppingFactor;
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            movementDirection *= -1;
        }
    }

    [AnimatorStateMachineUtil.StateUpdateMethod("Base.Patrol")]
    public void OnPatrolUpdate()
    {
        rigidbody.velocity += movementDirection * movementSpeed * Time.deltaTime;
    }

    [AnimatorStateMachineUtil.StateUpdateMethod("Base.AttackSubMachine.ChasePlayer")]
    public void OnChasePlayerUpdate()
    {
        // Player may be a decoy object that has reached the player and is gone; the enemy then
        // patrols again.
        if (player == null)
        {
            enemyFSM.SetBool("PlayerSpotted", false);
            return;
        }
        // Clearing velocity first means each chase call sets speed to chaseSpeed times the frame
        // time, with no build-up over frames.
        rigidbody.velocity = Vector2.zero;
        Vector2 finalTargetDir = player.transform.position - transform.position;
        rigidbody.velocity += finalTargetDir.normalized * chaseSpeed * Time.deltaTime;

        if (Vector2.Distance(player.transform.position, transform.position) <= attackRange)
        {
            enemyFSM.SetBool("PlayerAtRange", true);
        }
    }

    [AnimatorStateMachineUtil.StateUpdateMethod("Base.AttackSubMachine.AttackPlayer")]
    public void OnAttackPlayerUpdate()
    {
        rigidbody.velocity = Vector2.zero;


        if (player != null)
        {
            // lastShot starts at 0, so the first arrow needs Time.time above fireRate. Example:
            // with fireRate 2 and a shot at time 5, the next comes once Time.time passes 7.
            if (Time.time > fireRate + lastShot)
            {
                GameObject arrowInstance = Instantiate(arrow, spawner.transform.position, spawner.transform.rotation);
                Vector2 arrowDir  = player.transform.position - transform.position;
                // The direction is set right after Instantiate, before the arrow's Start uses it
                // to turn itself.
                arrowInstance.GetComponent<Arrow>().Direction = arrowDir.normalized;
                lastShot = Time.time;
            }

            // As in the melee enemy, negative x scale faces right, and movementDirection follows
            // so the ray keeps looking at the target.
            if (player.transform.position.x > transform.position.x)
            {
                Vector3 scale = transform.localScale;
                scale.x = Mathf.Abs(scale.x) * -1;
                movementDirection = Vector2.right;
                transform.localScale = scale;
            }
            else if (player.transform.position.x < transform.position.x)
            {
                Vector3 scale = transform.localScale;
                scale.x = Mathf.Abs(scale.x);
                movementDirection = Vector2.left;
                transform.localScale = scale;
            }

            // Leaving attackRange clears PlayerAtRange so the animator can go back to chasing.
            if (Vector2.Distance(player.transform.position, transform.position) > attackRange)
            {
                enemyFSM.SetBool("PlayerAtRange", false);
            }
        }
    }

    public void GetDamage(int damage)
    {
        // Destroys the enemy once health reaches zero or less.
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws a red editor line from the last ray origin to show the vision ray.
        Gizmos.DrawLine(raycastOrigin, transform.position + new Vector3(visionLength, 0f, 0f)  * movementDirection.x);
    }

}
