using UnityEngine;
using UnityEngine.SceneManagement;

public class KillPlayerAndRestartLevel : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Reacts to the player only, and reloads by scene name.
        if (collision.CompareTag("Player"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

}
