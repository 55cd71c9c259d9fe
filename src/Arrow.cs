/*
 * Moves a projectile at a fixed speed along Direction, turns it to face that way once at start,
 * and destroys it on most contacts. Direction must be set before Start runs, as
 * EnemyRangeBehaviour does right after Instantiate.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private float speed;
    private Rigidbody2D rigidbody;

    public Vector2 Direction { get; set; }

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // LookRotation aims the forward axis along Direction; the extra 90° turn about Y lines up
        // the arrow's sprite with it.
        Quaternion rotation = Quaternion.LookRotation(Direction, transform.up) * Quaternion.Euler(new Vector3(0f,90f,0f));
        transform.rotation = rotation;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Velocity is reset each physics step to Direction times speed times the step time, so
        // Direction should be normalized.
        rigidbody.velocity = Direction * speed * Time.deltaTime;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // An enemy it hits is destroyed, and the arrow is always destroyed after any collision.
        if (collision.gameObject.CompareTag("Enemy"))
        {
            Destroy(collision.gameObject);
        }
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Passes through patrol limits and climbables; any other trigger destroys it.
        if (!collision.CompareTag("PatrolLimit")&& !collision.CompareTag("Climbable"))
        {
            Destroy(gameObject);
        }
    }
}
