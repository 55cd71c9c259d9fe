using UnityEngine;

/// <summary>
/// Rolls once per spawner when it starts, not every frame.
/// </summary>
public class PotionSpawner : MonoBehaviour
{
    [SerializeField] private GameObject potion;
    [SerializeField] private float spawnRatio;
    // Start is called before the first frame update
    void Start()
    {
        // Random.value lies in [0, 1], so a ratio of 0 never spawns and 1 or more always spawns.
        if(Random.value < spawnRatio)
        {
            Instantiate(potion, transform.position, transform.rotation);
        }
    }
}
