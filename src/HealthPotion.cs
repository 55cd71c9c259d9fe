/*
 * When a Player-tagged object enters the trigger, heals it by 50 through its PlayerStats and then
 * removes the potion.
 */
using UnityEngine;

public class HealthPotion : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<PlayerStats>().HealPlayer(50);
            Destroy(gameObject);
        }
    }
}
