using UnityEngine;

public class EnemyMeleeSpawner : MonoBehaviour
{
    [SerializeField] private GameObject enemyMelee;

    // Start is called before the first frame update
    void Start()
    {
        // Spawns one enemy at this marker's position and rotation, once.
        Instantiate(enemyMelee, transform.position, transform.rotation);
    }
}
