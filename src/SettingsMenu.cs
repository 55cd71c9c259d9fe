/*
 * Toggles the settings panel and keeps the volume display in step with the slider: OnChangeVolume
 * writes the slider value into the text and shows the muted sprite at exactly 0, the sound sprite
 * for any other value.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour {
  
    // SETTINGS MENU
    [SerializeField] private GameObject settingsMenu;

    // volume settings
    [SerializeField] private Slider volumeSlider;
    [SerializeField] private Text volumeText;
    [SerializeField] private Image speakerImage;
    [SerializeField] private Sprite soundSprite;
    [SerializeField] private Sprite mutedSprite;
     public void OpenSettingsMenu()
    {
        settingsMenu.SetActive(true);
    }
    public void CloseSettingsMenu()
    {
        settingsMenu.SetActive(false);
    }
    public void OnChangeVolume()
    {
        volumeText.text = volumeSlider.value.ToString();
        if (volumeSlider.value == 0)
        {
            speakerImage.sprite = mutedSprite;
        }
        else
        {
            speakerImage.sprite = soundSprite;
        }
    }
}
