using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private GameObject[] enemies;

    // Start is called before the first frame update
    void Start()
    {
        // Upper bound is exclusive, so every prefab can be chosen; an empty array throws.
        Instantiate(enemies[Random.Range(0, enemies.Length)], transform.position, transform.rotation);
    }
}
