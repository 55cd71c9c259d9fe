/*
 * Flies a decoy along _moveDir until _lifeTime has passed, then turns it around to home in on the
 * Player-tagged object until touching it, which destroys the decoy. Update handles timing and
 * steering, and FixedUpdate turns _moveDir into velocity at a fixed speed of 20.
 */
using UnityEngine;

public class DecoyController2D : MonoBehaviour
{
    [SerializeField]
    private GameObject _player;
    private Rigidbody2D _rigidbody2D;

    [SerializeField]
    private Vector3 _moveDir;

    [SerializeField]
    private float _timeAlive;

    private float _movementSpeed = 20f;
    [SerializeField]
    private float _lifeTime = 3f;

    private bool _isFacingRight = true;

    private bool _isReturning;
    // Start is called before the first frame update
    void Start()
    {
        _player = GameObject.FindGameObjectWithTag("Player");
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        _timeAlive += Time.deltaTime;
        if(_timeAlive >= _lifeTime)
        {
           if(!_isReturning)
            {
                _isReturning = true;
                // Turning both colliders into triggers lets the returning decoy pass through
                // things and fire OnTriggerEnter2D when it reaches the player.
                GetComponent<BoxCollider2D>().isTrigger = true;
                GetComponent<CircleCollider2D>().isTrigger = true;
                GetComponentInChildren<Animator>().SetTrigger("Return");
            }
            // Called every frame after the lifetime, not just once, so the decoy keeps following a
            // moving player.
            DecoyCallback();

        }
    }

    void FixedUpdate()
    {
        _rigidbody2D.velocity = new Vector3(_moveDir.x * _movementSpeed, _moveDir.y * _movementSpeed);

    }

    private void DecoyCallback()
    {
        //Go back to player
        _moveDir = _player.transform.position - transform.position;
        _moveDir.Normalize();

        if(_moveDir.x > 0 && !_isFacingRight)
        {
            // Flips only when the horizontal sign disagrees with _isFacingRight, so a purely
            // vertical direction keeps the current facing.
            FliPDecoy();
        }else if (_moveDir.x < 0 && _isFacingRight)
        {
            FliPDecoy();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
        }
    }

    void FliPDecoy()
    {
        _isFacingRight = !_isFacingRight;


        transform.Rotate(0f, 180f, 0f);
    }
}
