/*
 * In Start, reuses an existing Player-tagged object or instantiates the player prefab. Half a
 * second later it moves that player to this spawner's position.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    [SerializeField] private GameObject player;
    private GameObject playerObject;
    Vector3 spawnPosition;

    private void Start()
    {
        playerObject = GameObject.FindGameObjectWithTag("Player");

        if (playerObject == null)
        {
            playerObject = Instantiate(player, transform.position, transform.rotation);
        }   

        spawnPosition = GetComponent<Transform>().position;
        Invoke("LookForPlayer", 0.5f);
    }

    public void LookForPlayer()
    {
        playerObject.transform.position = spawnPosition;
    }
}
