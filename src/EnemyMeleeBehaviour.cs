/*
 * Melee enemy whose movement is driven by an Animator state machine: FixedUpdate casts a ray ahead
 * to set PlayerSpotted, and methods tagged with animator state paths run the patrol, chase and
 * attack behaviour. Chase sets PlayerAtRange once within attackRange, and attack clears it when
 * the target moves away. A decoy seen by the ray becomes the target ahead of the player, and a
 * decoyed player is not spotted.
 */
using UnityEngine;

public class EnemyMeleeBehaviour : MonoBehaviour
{
    [SerializeField] private float movementSpeed;
    [SerializeField] private float chaseSpeed;
    [SerializeField] private int health;
    [SerializeField] private float attackRange;
    [SerializeField] private float attackSpeed;
    [SerializeField] private float visionLength;
    [SerializeField] private float stoppingFactor;
    [SerializeField] private GameObject attackingTrigger;

    private Rigidbody2D rigidbody;
    private Animator enemyFSM;
    private Vector2 movementDirection;
    private GameObject player;
    private Vector3 raycastOrigin;

    void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
        enemyFSM = GetComponent<Animator>();
        movementDirection = new Vector2(-1, 0);
    }

    private void FixedUpdate()
    {
        // The ray starts one unit ahead in the facing direction and half a unit down, so it does
        // not hit the enemy's own collider first.
        raycastOrigin = transform.position + new Vector3(1 * movementDirection.x, -.5f, 0f);
        RaycastHit2D hit = Physics2D.Raycast(raycastOrigin, movementDirection, visionLength);

        if (hit.collider != null)
        {
            // A decoy is chased whenever it is seen, and the early return skips the player checks.
            if (hit.collider.CompareTag("Decoy"))
            {
                player =  hit.collider.gameObject;
                enemyFSM.SetBool("PlayerSpotted", true);
                return;
            }
            if (hit.collider.CompareTag("Player"))
            {
                player = hit.collider.gameObject;
                // A decoyed player is stored as the target but does not set PlayerSpotted; an
                // earlier true value is left as it was.
                if (player.GetComponent<CharacterController2D>().IsDecoyed == false)
                {
                    enemyFSM.SetBool("PlayerSpotted", true);
                }
            }
            else
            {
                // Any other hit clears PlayerSpotted, while no hit at all leaves the flag
                // unchanged.
                enemyFSM.SetBool("PlayerSpotted", false);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("PatrolLimit"))
        {
            // At a patrol limit, velocity is scaled by stoppingFactor and both the sprite scale
            // and the patrol direction are reversed.
            rigidbody.velocity *= stoppingFactor;
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
            movementDirection *= -1;
        }
    }

    [AnimatorStateMachineUtil.StateUpdateMethod("Base.Patrol")]
    public void OnPatrolUpdate()
    {
        // Adds speed on every call instead of setting it, so the enemy speeds up until a patrol
        // limit damps it.
        rigidbody.velocity += movementDirection * movementSpeed * Time.deltaTime;
    }

    [AnimatorStateMachineUtil.StateUpdateMethod("Base.AttackSubMachine.ChasePlayer")]
    public void OnChasePlayerUpdate()
    {
        print("Chase player");
        // Player may be a decoy object that has reached the player and is gone; the enemy then
        // patrols again.
        if (player == null)
        {
            enemyFSM.SetBool("PlayerSpotted", false);
            return;
        }
        Vector2 finalTargetDir = player.transform.position - transform.position;
        // Chase also adds speed each call, pushing toward the target's current position.
        rigidbody.velocity += finalTargetDir.normalized * chaseSpeed * Time.deltaTime;

        if (Vector2.Distance(player.transform.position,transform.position) <= attackRange)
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
            // Positive x scale faces left here. With the enemy at x=0 and the player at x=3, the
            // scale becomes negative and movementDirection right, so the next ray looks toward the
            // player. At equal x, neither branch runs.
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
            
                if (Vector2.Distance(player.transform.position, transform.position) > attackRange)
                {
                    enemyFSM.SetBool("PlayerAtRange", false);
                }

        }
    }

    public void GetDamage(int damage)
    {
        // Health falls by damage and the enemy is destroyed at zero or below; damage past zero has
        // no further effect.
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(raycastOrigin, transform.position + new Vector3(visionLength * movementDirection.x, -.5f, 0f));
    }
}
