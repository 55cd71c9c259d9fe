using UnityEngine;
using UnityEngine.UI;

public class CharacterController2D : MonoBehaviour
{
    // Variables
    // -------------------------------
    [SerializeField]
    private float _jumpVelocity = 15f;
    
    [SerializeField]
    private float _movementSpeed = 4f;

    [SerializeField]
    private float _coyoteTime = .25f;

    private Rigidbody2D _rigidbody2D;
    private Vector3 _moveDir;
    private BoxCollider2D _boxCollider2D;
    private CircleCollider2D _circleCollider2D;
    private AudioSource _audioSource;
    [SerializeField]
    private LayerMask _PlatformsLayerMask;
    [SerializeField]
    private LayerMask _GroundLayerMask;

    private Animator _animator;

    [SerializeField]
    private GameObject _moonchildDecoyPrefab;

    [SerializeField]
    private GameObject _hybridDecoyPrefab;

    public bool IsDecoyed { get; private set; }

    [SerializeField]
    private GameObject _whipCollider;

    [SerializeField]
    private GameObject _omniscientrayCollider;


    public bool IsEnlightend = false;
    [SerializeField]
    private Slider _enlightenedSlider;




    private bool _isDashButtonDown;

    [SerializeField]
    private bool _canDoubleJump = false;
    [SerializeField]
    private int _isClimbing = 0;
    private bool _isLookingLeft = false;

    private float _jumpTimer;
    private float _coyoteTimer;

    // Sounds
    [SerializeField]
    private AudioClip whipSound;

    [SerializeField]
    private AudioClip dashSound;

    [SerializeField]
    private AudioClip decoySound;

    [SerializeField]
    private AudioClip enlightenSound;


    //Methods
    // ---------------------------------

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _boxCollider2D = GetComponent<BoxCollider2D>();
        _circleCollider2D = GetComponent<CircleCollider2D>();
        _animator = GetComponentInChildren<Animator>();
        _audioSource = GetComponent<AudioSource>();

        IsDecoyed = false;

    }

    // Update is called once per frame
    void Update()
    {
        #region Falling

        // Reset Double Jump if touching the ground
        // Touching the ground only occurs when the player is in the first state of jumping
        if (IsGrounded())
        {
            // While grounded, a double jump is never available; only touching a rope grants it.
            _canDoubleJump = false;
        }

        //Count down jump and coyote timer
        if(_jumpTimer >0)
        {
            _jumpTimer -= Time.deltaTime;
        }

        if (_coyoteTimer > 0)
        {
            _coyoteTimer -= Time.deltaTime;
        }

        //Enlighten Timer
        if(IsEnlightend)
        {
            // The slider counts down in seconds from 10, matching the 10 second EnlightenEnd
            // invoke.
            _enlightenedSlider.value -= Time.deltaTime;
        }

        //Drop Down with S + Space key;
        if (IsGrounded() && Input.GetKeyDown(KeyCode.Space) && Input.GetKey(KeyCode.S))
        {
            // Layers 8 and 9 stop colliding so the player falls through a platform.
            Physics2D.IgnoreLayerCollision(8, 9, true);
        }
        else if (_rigidbody2D.velocity.y > 2f)
        {
            // While rising faster than 2 the player passes up through platforms.
            Physics2D.IgnoreLayerCollision(8, 9, true);
        }
        else if (!Input.GetKey(KeyCode.S))
        {
            // Collision returns only once S is released, so holding S keeps the player dropping.
            Physics2D.IgnoreLayerCollision(8, 9, false);
        }

        // Start Coyote time if player is grounded and not jumping
        // Needs to Stay on the ground for a couple frames so that it doesnt trigger when performing a jump
        if (IsGrounded() && _jumpTimer <= 0)
        {
            // Coyote time is refreshed only while grounded and not just after a jump. At 0.25 s
            // the player can still jump a quarter second after walking off an edge.
            _coyoteTimer = _coyoteTime;
        }

        #endregion

        #region Jumping

        // Jump Logic
        // Check to see if player can jump and is on  exact jump frame
        if (Input.GetKeyDown(KeyCode.Space) && !Input.GetKey(KeyCode.S))
        {
            if(IsGrounded())
            {
                _rigidbody2D.velocity = Vector2.up * _jumpVelocity;
                _animator.SetTrigger("Jump");
                // The jump timer blocks coyote refresh while the jump leaves the ground, so one
                // press cannot give two jumps.
                _jumpTimer = _coyoteTime;
                _coyoteTimer = 0;
            }
            else if(_coyoteTimer > 0)
            {
                _rigidbody2D.velocity = Vector2.up * _jumpVelocity;
                _animator.SetTrigger("Jump");
                _jumpTimer = _coyoteTime;
                _coyoteTimer = 0f;
            }
            else if (Input.GetKeyDown(KeyCode.Space) && _canDoubleJump)
            {
                _rigidbody2D.velocity = Vector2.up * _jumpVelocity;
                _animator.SetTrigger("Jump");
                _canDoubleJump = false;
                _jumpTimer = _coyoteTime;
                _coyoteTimer = 0f;
            }
            
        }


        float moveX = 0f;
        if (Input.GetKey(KeyCode.A))
        {
            moveX = -1f;
            _isLookingLeft = true;
        }
        // D is checked after A, so holding both moves right.
        if (Input.GetKey(KeyCode.D))
        {
            moveX = +1f;
            _isLookingLeft = false;
        }

        // Climbing logic include reflow horizontal inpurt to prevent advanced rope climbing exploit
        // Exploit is that holding direction back whilst climing you can only go up
        if(_isClimbing > 0)
        {
            float moveY = 0f;
            if (Input.GetKey(KeyCode.W))
            {
                moveY = +1f;
            }
            if (Input.GetKey(KeyCode.S))
            {
                moveY = -1f;
            }
            // Normalized, so diagonal rope movement is no faster than straight movement.
            _moveDir = new Vector3(moveX, moveY).normalized;
        }else
        {
            _moveDir = new Vector3(moveX, 0f).normalized;
        }

        // Flip the player around axis to face left/right
        FlipSprite();

        // Player Running animation
        if(Mathf.Abs(_rigidbody2D.velocity.x) > .3f)
        {
            _animator.SetBool("IsRunning", true);
        }
        else
        {
            _animator.SetBool("IsRunning", false);
        }
        #endregion
    }

    private void FixedUpdate()
    {
        //character physics update
        if(_isClimbing > 0)
        {
            // While climbing, vertical velocity is fully set by input, so gravity has no effect.
            _rigidbody2D.velocity = new Vector3(_moveDir.x * _movementSpeed, _moveDir.y * _movementSpeed);
        }
        else
        {
            // Off a rope, only horizontal speed is set and vertical velocity keeps physics.
            _rigidbody2D.velocity = new Vector3(_moveDir.x * _movementSpeed, _rigidbody2D.velocity.y);
        }
        

        //Dashing
        if (_isDashButtonDown)
        {
            // The dash jumps 3 units along the current input. With no direction held _moveDir is
            // zero and the dash does not move.
            float dashAmount = 3f;
            _rigidbody2D.MovePosition(transform.position + _moveDir * dashAmount);
            _isDashButtonDown = false;

        }
    }

    /// <summary>
    /// Core Logic for executing abilities
    /// </summary>
    /// <param name="skill"></param>
    public void AbilityUsed(Ability skill)
    {

        switch (skill.type)
        {
            case Ability.AbilityType.MoonDash:

                _isDashButtonDown = true;
                // Player and enemy layers stop colliding for 1 second so the dash passes through
                // enemies.
                Physics2D.IgnoreLayerCollision(8, 12, true);
                _audioSource.clip = dashSound;
                _audioSource.Play();
                Invoke("ReenableEnemyCollision", 1f);
                break;
            case Ability.AbilityType.CelestialWhip:
                _animator.SetTrigger("Whip");
                _audioSource.clip = whipSound;
                _audioSource.Play();
                // The hitbox turns on 0.3 s into the animation and stays for 0.2 s.
                Invoke("ShowWhipCollider", .3f);
                Invoke("HideWhipCollider", .5f);
                break;
            case Ability.AbilityType.Decoy:
                // Hybrid gets its own prefab; MoonChild and Shadow share one. Other states spawn
                // nothing but still set IsDecoyed.
                PlayerTransformationStateHandler.PlayerState state = gameObject.GetComponentInChildren<PlayerTransformationStateHandler>().GetState();
                IsDecoyed = true;
                _audioSource.clip = decoySound;
                _audioSource.Play();
                // 3 seconds, the same as the decoy's default lifetime.
                Invoke("FinishDecoy", 3f);

                //Spawn correct Decoy
                if (state == PlayerTransformationStateHandler.PlayerState.Hybrid) 
                {
                    Instantiate(_hybridDecoyPrefab, transform.position, transform.rotation);
                }
                if (state == PlayerTransformationStateHandler.PlayerState.MoonChild)
                {
                    Instantiate(_moonchildDecoyPrefab, transform.position, transform.rotation);
                }
                if (state == PlayerTransformationStateHandler.PlayerState.Shadow)
                {
                    Instantiate(_moonchildDecoyPrefab, transform.position, transform.rotation);
                }
                break;
            case Ability.AbilityType.OmniscientRay:
                _animator.SetTrigger("OmniscientRay");
                Invoke("ShowOmniscientRayCollider", .3f);
                Invoke("HideOmniscientRayCollider", .5f);
                break;
            case Ability.AbilityType.Enlighten:
                _animator.SetBool("Enlightend", true);
                IsEnlightend = true;
                // The 10 here must match the EnlightenEnd delay and the slider max.
                _enlightenedSlider.value = 10;
                _enlightenedSlider.gameObject.SetActive(true);
                _audioSource.clip = enlightenSound;
                _audioSource.Play();
                // Using Enlighten again while active schedules a second end; the first still ends
                // it early.
                Invoke("EnlightenEnd", 10f);
                break;
            default:
                break;
        }
       

    }

    /// <summary>
    /// Sets the decoyed value back to false. Invoked after 3 seconds (decoy duration) after the ability was used.
    /// </summary>
    void FinishDecoy()
    {
        IsDecoyed = false;
    }

    /// <summary>
    /// Reenables enemy collision. Used by DASH ONLY because it randomly dissabled charater collidion with enemies
    /// </summary>
    void ReenableEnemyCollision()
    {
        Physics2D.IgnoreLayerCollision(8, 12, false);
    }
    /// <summary>
    /// Ends enlighten mode - used after 10 seconds by invoke
    /// </summary>
    void EnlightenEnd()
    {
        _animator.SetBool("Enlightend", false);
        IsEnlightend = false;
        _enlightenedSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the omniscient ray collider after the attack animation.
    /// </summary>
    void ShowOmniscientRayCollider()
    {
        _omniscientrayCollider.SetActive(true);
    }

    /// <summary>
    /// Hides the omniscient ray collider after the attack animation.
    /// </summary>
    void HideOmniscientRayCollider()
    {
        _omniscientrayCollider.SetActive(false);
    }

    /// <summary>
    /// Shows the whip collider after the attack animation.
    /// </summary>
    void ShowWhipCollider()
    {
        _whipCollider.SetActive(true);
    }

    /// <summary>
    /// Hides the whip collider after the attack animation.
    /// </summary>
    void HideWhipCollider()
    {
        _whipCollider.SetActive(false);
    }

    /// <summary>
    /// CircleCast hit detection down
    /// </summary>
    /// <returns></returns>
    private bool IsGrounded()
    {
        LayerMask mask = _PlatformsLayerMask | _GroundLayerMask;
        // Casts the circle 0.6 units down against platforms and ground. Any hit counts as
        // grounded.
        RaycastHit2D raycastHit2D = Physics2D.CircleCast(_circleCollider2D.bounds.center, _circleCollider2D.radius, Vector2.down, .6f, mask);
        return raycastHit2D.collider != null;
    }

    /// <summary>
    /// Sets the movement speed. Used by buff managers to adjust character speed.
    /// </summary>
    /// <param name="ms">Ms.</param>
    public void SetMovementSpeed(float ms)
    {
        _movementSpeed = ms;
    }

    /// <summary>
    /// Flips the character around and its sprites. To avoid issues in animations keep the transform invariant so the origin dosn't wander off.
    /// This is the reason the x-axis value value is never 0.
    /// </summary>
    void FlipSprite()
    {
        if (_isLookingLeft == true)
        {
            // Scale magnitude is fixed at 2; only the sign changes with facing.
            transform.localScale = new Vector3(-2f, transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(2f, transform.localScale.y, transform.localScale.z);
        }
    }

    // To check if character is colliding with a object a rope. When done it increases the climbing counter so movement follows vertical input.
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Climbable")
        {
            if(_isClimbing == 0)
            {
                _animator.SetBool("IsClimbing", true); ;
            }
            // Counter, not a bool, so overlapping ropes keep the player climbing until the last is
            // left.
            _isClimbing++;
            // Touching a rope grants one double jump.
            _canDoubleJump = true;
        }
    }

    // To check if character is no longer colliding with a object a rope. When done it decreases the climbing counter.
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Climbable")
        {
            // Must pair with every enter; an exit without an enter drives the count negative and
            // blocks climbing.
            _isClimbing--;

            if (_isClimbing == 0)
            {
                _animator.SetBool("IsClimbing", false);
            }
        }
    }
}
