/*
 * Trigger that destroys Enemy- or EnemyProjectile-tagged objects outright, without calling
 * GetDamage.
 */
using UnityEngine;

public class Skill_CelestialWhip : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "EnemyProjectile")
        {
            Destroy(collision.gameObject);
        }
    }
}
