/*
 * Destroys any object tagged Enemy or EnemyProjectile that enters this trigger, without using
 * health.
 */
using UnityEngine;

public class SKILL_OmniscientRay : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Enemy" || collision.gameObject.tag == "EnemyProjectile")
        {
            Destroy(collision.gameObject);
        }
    }
}
