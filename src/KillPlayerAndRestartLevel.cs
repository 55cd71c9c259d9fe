using UnityEngine;
using UnityEngine.SceneManagement;

public class KillPlayerAndRestartLevel : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Reacts to any collider, not only the player, and reloads by scene name.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

}
