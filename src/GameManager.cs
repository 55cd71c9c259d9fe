/*
 * Keeps one persistent manager object that pauses and resumes the game, switches between the
 * player's canvas and a sound menu, applies slider values to audio volume, and restarts from scene
 * 0. Pausing can come from the Escape key or a UI button. Pause state lives in a static flag, and
 * both toggle paths set Time.timeScale and the pause menu before raising OnGamePauseStateChanged.
 * The player's AudioSource and canvas are found one second after Awake by the "Player" tag, so
 * SoundMenu, BackSoundMenu and ChangePlayerVolume depend on that lookup having run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every instance and kept across scene loads; RestartGame
    /// resets it to false.
    /// </summary>
    public static bool IS_GAME_PAUSED = false;

    [SerializeField] private GameObject pauseMenu;

    private static GameManager _instance;
    public static GameManager Instance { get { return _instance; } }

    public event EventHandler OnGamePauseStateChanged;

    private GameObject playerCanvas;

    [SerializeField] private GameObject soundMenu;
    [SerializeField] private AudioSource audioButtons;
    [SerializeField] private AudioClip buttonSound;

    [SerializeField] private Slider backgroundVolumeSlider;
    [SerializeField] private Slider playerVolumeSlider;

    private AudioSource backgroundSound;
    private AudioSource playerAudio;

    private void Awake()
    {
        // A second manager destroys its own object; the first one stays as the shared Instance.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        } else
        {
            _instance = this;
        }

        backgroundSound = GetComponent<AudioSource>();

        // Until this delayed lookup runs, playerAudio and playerCanvas are null.
        Invoke("SearchPlayerComponents", 1f);

        DontDestroyOnLoad(gameObject);
    }

    private void SearchPlayerComponents()
    {
        playerAudio = GameObject.FindGameObjectWithTag("Player").GetComponent<AudioSource>();
        // Takes the second child of the Player-tagged object as the canvas; if no object has that
        // tag, FindGameObjectWithTag returns null and this throws.
        playerCanvas = GameObject.FindGameObjectWithTag("Player").transform.GetChild(1).gameObject;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The flag is flipped first so that PauseGame and the event handlers both see the new
            // state.
            IS_GAME_PAUSED = !IS_GAME_PAUSED;

            PauseGame();

            OnGamePauseStateChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private void PauseGame()
    {
        if (IS_GAME_PAUSED)
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);

            UI_Tooltip.ShowTooltip_Static("ShowTooltip");
        } else
        {
            print("Pause Game");
            Time.timeScale = 1;
            pauseMenu.SetActive(false);

            UI_Tooltip.HideTooltip_Static();
        }
    }

    /// <summary>
    /// Button counterpart of the Escape path: it also plays the click sound, but it shows no
    /// tooltip when pausing.
    /// </summary>
    public void PauseMenu()
    {
        IS_GAME_PAUSED = !IS_GAME_PAUSED;

        audioButtons.clip = buttonSound;
        audioButtons.Play();

        if (IS_GAME_PAUSED)
        {
            Time.timeScale = 0;
            pauseMenu.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            pauseMenu.SetActive(false);

            UI_Tooltip.HideTooltip_Static();
        }

        OnGamePauseStateChanged?.Invoke(this, EventArgs.Empty);
    }

    public void SoundMenu()
    {

        audioButtons.clip = buttonSound;
        audioButtons.Play();

        // The player canvas is hidden while the sound menu is open, and BackSoundMenu shows it
        // again.
        playerCanvas.SetActive(false);
        soundMenu.SetActive(true);
    }

    public void BackSoundMenu()
    {
        audioButtons.clip = buttonSound;
        audioButtons.Play();

        playerCanvas.SetActive(true);
        soundMenu.SetActive(false);
    }

    public void ChangeBackgroundVolume()
    {
        // The slider value goes straight into AudioSource.volume, which takes values from 0 to 1.
        backgroundSound.volume = (backgroundVolumeSlider.value);

    }

    public void ChangePlayerVolume()
    {
        playerAudio.volume = (playerVolumeSlider.value);

    }

    public void RestartGame()
    {
        IS_GAME_PAUSED = false;
        Time.timeScale = 1;

        audioButtons.clip = buttonSound;
        audioButtons.Play();

        // The scene load takes effect at the end of the frame, so the Destroy calls below still
        // run; removing the persistent Player and this manager lets the copies in scene 0 become
        // the new singletons.
        SceneManager.LoadScene(0);
        Destroy(FindObjectOfType<Player>().gameObject);
        Destroy(FindObjectOfType<GameManager>().gameObject);
    }

}
