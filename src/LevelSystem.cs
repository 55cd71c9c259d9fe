using System;

/// <summary>
/// Counts the level from 0 and the experience gathered within it; every 100 experience is one level.
/// </summary>
public class LevelSystem
{
    public event EventHandler OnExperienceChanged;
    public event EventHandler OnLevelChanged;

    private int _level;
    private int _experience;
    private int _experienceToNextLevel = 100;

    /// <summary>
    /// A large amount can give several levels; OnLevelChanged fires once for each.
    /// </summary>
    public void AddExperience(int amount)
    {
        _experience += amount;
        while (_experience >= _experienceToNextLevel)
        {
            _level++;
            _experience -= _experienceToNextLevel;
            OnLevelChanged?.Invoke(this, EventArgs.Empty);
        }
        OnExperienceChanged?.Invoke(this, EventArgs.Empty);
    }

    public int GetLevelNumber()
    {
        return _level;
    }

    /// <summary>
    /// The share of the current level gathered so far, from 0 to 1.
    /// </summary>
    public float GetExperienceNormalized()
    {
        return (float)_experience / _experienceToNextLevel;
    }
}
