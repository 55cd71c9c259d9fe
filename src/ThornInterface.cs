/*
 * Deals 10 damage to an object tagged Player when it enters or stays in this trigger, then blocks
 * further hits until Update has summed more than 2 seconds of frame time. _canDamage is the shared
 * gate: both trigger callbacks clear it and Update restores it.
 */
using UnityEngine;

public class ThornInterface : MonoBehaviour
{
    [SerializeField] private float _damageTimer;
    [SerializeField] private bool _canDamage = true;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player" && _canDamage) {
            collision.gameObject.GetComponent<PlayerStats>().DamagePlayer(10);
            _canDamage = false;
        }
    }

    /// <summary>
    /// Lets a player who stays inside keep taking one hit per lockout period.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) {
        Debug.Log("Colliding");
        if (_canDamage && collision.gameObject.tag == "Player") {
            collision.gameObject.GetComponent<PlayerStats>().DamagePlayer(10);
            _canDamage = false;
        }
    }

    void Update() {
        if (!_canDamage) {
            _damageTimer += Time.deltaTime;
            if (_damageTimer > 2f) {
                _damageTimer = 0;
                _canDamage = true;
            }
        }
    }
}
