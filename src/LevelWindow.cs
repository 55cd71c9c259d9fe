/*
 * Shows a LevelSystem's level and experience in a text field and a slider. SetLevelSystem must be
 * called first: it shows the current values and subscribes to both change events, so the display
 * updates from then on. The Add buttons pass fixed amounts of experience to the same system.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelWindow : MonoBehaviour
{
    [SerializeField] private Text _levelText;
    [SerializeField] private Slider _experienceBar;

    private LevelSystem _levelSystem;

    private void SetExperienceBarSize(float experienceNormalized)
    {
        // Expects a 0-to-1 fraction, which matches a slider using the default 0..1 range.
        _experienceBar.value = experienceNormalized;
    }
    private void SetLevelNumber(int levelNumber)
    {
        // Shown one-based: if GetLevelNumber returns 0, the text reads "LEVEL 1".
        _levelText.text = "LEVEL " + (levelNumber + 1);
    }

    public void SetLevelSystem(LevelSystem levelSystem)
    {
        _levelSystem = levelSystem;

        SetLevelNumber(levelSystem.GetLevelNumber());
        SetExperienceBarSize(levelSystem.GetExperienceNormalized()); 

        // The handlers read _levelSystem rather than the sender, so they always show the system
        // set most recently.
        levelSystem.OnExperienceChanged += LevelSystem_OnExperienceChanged;
        levelSystem.OnLevelChanged += LevelSystem_OnLevelChanged;
    }

    private void LevelSystem_OnLevelChanged(object sender, System.EventArgs e)
    {
        SetLevelNumber(_levelSystem.GetLevelNumber());
    }

    private void LevelSystem_OnExperienceChanged(object sender, System.EventArgs e)
    {
        SetExperienceBarSize(_levelSystem.GetExperienceNormalized());
    }

    public void Add5Experience()
    {
        _levelSystem.AddExperience(5);

    }

    public void Add50Experience()
    {
        _levelSystem.AddExperience(50);
    }

    public void Add500Experience()
    {
        _levelSystem.AddExperience(500);

    }
}
