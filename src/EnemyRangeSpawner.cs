using UnityEngine;

public class EnemyRangeSpawner : MonoBehaviour
{
    [SerializeField] private GameObject enemyRange;

    // Start is called before the first frame update
    void Start()
    {
        // Spawns one enemy at this marker's position and rotation, once.
        Instantiate(enemyRange, transform.position, transform.rotation);
    }
}
