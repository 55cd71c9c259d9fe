/*
 * Tracks player health shown on a slider, plus the death menu and a count of completed levels.
 * Awake caches the colliders, controller, ability component and animator, then calls SetDieMenu.
 * SetDieMenu finds the DieMenu-tagged object, wires its restart button and hides it. Touching an
 * Exit trigger calls SetDieMenu again after 0.1 s; it only redoes that work, and increments the
 * count, once the old menu reference compares as null, as it does after a scene load destroys the
 * menu. Update checks health every frame; at zero or below it shows the menu with the count and
 * disables movement and abilities.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStats : MonoBehaviour
{
    [SerializeField] private GameObject _healthSlider;

    private BoxCollider2D _playerBody;
    private CircleCollider2D _playerFeet;
    private BoxCollider2D _whipCollider;
    
    private CharacterController2D characterController2D;
    private AbilityInterface abilityInterface;

    private int _playerHealth = 100;
    private Button restartButton;
    private int levelsCompleted;
    private Text levelsCompletedText;
    private GameObject youDiedMenu;

    private Animator animator;
    private void Awake()
    {
        _playerBody = GetComponent<BoxCollider2D>();
        _playerFeet = GetComponent<CircleCollider2D>();
        _whipCollider = transform.Find("WhipCollider").GetComponent<BoxCollider2D>();

        characterController2D = gameObject.GetComponent<CharacterController2D>();
        abilityInterface = gameObject.GetComponent<AbilityInterface>();

        animator = GetComponentInChildren<Animator>();

        // Starts at -1 because the first SetDieMenu call in Awake increments it to 0.
        levelsCompleted = -1;

        SetDieMenu();

    }

    public void SetDieMenu() {

        if (youDiedMenu == null)
        {
            youDiedMenu = GameObject.FindGameObjectWithTag("DieMenu");
            restartButton = youDiedMenu.GetComponentInChildren<Button>();
            // The menu's second child holds the Text that shows the count.
            levelsCompletedText = youDiedMenu.transform.GetChild(1).GetComponent<Text>();

            levelsCompleted++;

            // The button calls this component's RestartGame, which hands the restart to
            // GameManager.
            restartButton.onClick.AddListener(() => { RestartGame(); });
            youDiedMenu.SetActive(false);

        }
    }

    private void Start()
    {
        _healthSlider.GetComponent<Slider>().value = _playerHealth;
    }

    private void Update()
    {
        // While health stays at or below 0, this runs every frame and repeats the same menu and
        // disable steps.
        if (_playerHealth <= 0)
        {
            _healthSlider.GetComponent<Slider>().value = 0;
            PlayerDeath();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        

        if (col.collider.gameObject.tag == "Enemy" || col.collider.gameObject.tag == "EnemyProjectile")
        {
            // While CharacterController2D reports IsEnlightend, any enemy or projectile touched is
            // destroyed, no matter which collider made contact.
            if (gameObject.GetComponent<CharacterController2D>().IsEnlightend)
            {
                Destroy(col.gameObject);
            }
            else
            {
                // otherCollider is this object's collider in the contact. A body contact leaves
                // the enemy alone, while a contact with the feet or the whip destroys it.
                if (col.otherCollider == _playerBody)
                {
                    
                }
                else if (col.otherCollider == _playerFeet)
                {
                    Destroy(col.gameObject);
                }
                else if (col.otherCollider == _whipCollider)
                {
                    Destroy(col.gameObject);
                }
            }
        }        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Damage"))
        {
            // Each entry into a Damage trigger costs 20, so from the starting 100 health, five
            // hits reach 0.
            DamagePlayer(20);
        }

        if (collision.CompareTag("Exit"))
        {
            Invoke("SetDieMenu", 0.1f);
        }

        if (collision.CompareTag("Potion"))
        {
            Destroy(collision.gameObject);
            HealPlayer(30);
        }
    }

    public void DamagePlayer(int value)
    {
        // While IsEnlightend is true, damage is ignored entirely and the Hit animation does not
        // play.
        if (gameObject.GetComponent<CharacterController2D>().IsEnlightend)
        {
            
        }
        else
        {
            animator.SetTrigger("Hit");
            _playerHealth -= value;
            _healthSlider.GetComponent<Slider>().value = _playerHealth;
        }
    }

    public void HealPlayer(int value)
    {
        // Health has no upper cap here (90 + 30 = 120), although Slider.value clamps the displayed
        // value to the slider's maximum.
        _playerHealth += value;
        _healthSlider.GetComponent<Slider>().value = _playerHealth;
    }

    private void PlayerDeath()
    {
        // Skips the death display while the menu reference is null, for example after a scene load
        // destroyed it and before SetDieMenu finds the new one.
        if (youDiedMenu != null)
        {
            youDiedMenu.SetActive(true);
            levelsCompletedText.text = levelsCompleted.ToString();

            characterController2D.enabled = false;
            abilityInterface.enabled = false;
        }
    }

    public void RestartGame()
    {
        GameManager.Instance.RestartGame();
    }

}
