/*
 * Keeps a single persistent player that owns its LevelSystem and PlayerSkills. Each OnLevelChanged
 * from the LevelSystem grants one skill point, and each unlocked skill that has a matching ability
 * is taught to this object's AbilitySystem. Awake runs in order: the instance check, creating both
 * systems, subscribing to unlocks, caching the controller, and then handing the LevelSystem to the
 * serialized LevelWindow. The Can… methods let other code ask whether a skill is unlocked.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField] private LevelWindow _levelWindow;

    private LevelSystem _levelSystem;
    private PlayerSkills _playerSkills;
    private CharacterController2D _CC2D;


    private static Player _instance;
    public static Player Instance { get { return _instance; } }

    private void Awake()
    {
        // A duplicate is also marked persistent here, but it is then destroyed, and the return
        // stops it from creating systems or subscribing.
        DontDestroyOnLoad(gameObject);

        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            _instance = this;
        }

        _levelSystem = new LevelSystem();
        _playerSkills = new PlayerSkills();

        _playerSkills.OnSkillUnlocked += PlayerSkills_OnSkillUnlocked;
        _CC2D= GetComponent<CharacterController2D>();

        // Needs _levelWindow assigned in the Inspector. Each call adds one more OnLevelChanged
        // subscription, so calling it again would grant an extra point per level change.
        SetLevelSystem();
    }

    /// <summary>
    /// Runs synchronously inside PlayerSkills.UnlockSkill, after the skill has already been added
    /// to the unlocked list.
    /// </summary>
    private void PlayerSkills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedArgs e)
    {
        // Skills with an ability go into the next slot of the skill bar; the others learn none.
        AbilitySystem abilitySystem = GetComponent<AbilityInterface>().AbilitySystem;
        switch (e.skillType)
        {
            case PlayerSkills.SkillType.MoonDash:
                abilitySystem.LearnSkill(Abilities.Instance.MoonDash);
                break;
            case PlayerSkills.SkillType.CelestialWhip:
                abilitySystem.LearnSkill(Abilities.Instance.CelestialWhip);
                break;
            case PlayerSkills.SkillType.Decoy:
                abilitySystem.LearnSkill(Abilities.Instance.Decoy);
                break;
            case PlayerSkills.SkillType.OmniscientRay:
                abilitySystem.LearnSkill(Abilities.Instance.OmniscientRay);
                break;
            case PlayerSkills.SkillType.Enlighten:
                abilitySystem.LearnSkill(Abilities.Instance.Enlighten);
                break;
        }
    }

    public void SetLevelSystem()
    {
        _levelWindow.SetLevelSystem(_levelSystem);

        _levelSystem.OnLevelChanged += LevelSystem_OnLevelChanged;
    }

    private void LevelSystem_OnLevelChanged(object sender, System.EventArgs e)
    {
        // Grants one point for each OnLevelChanged event the LevelSystem raises.
        _playerSkills.AddSkillPoint(1);
    }

    public bool CanUseWhip()
    {
        return _playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.CelestialWhip);
    }

    public bool CanUseDash()
    {
        return _playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.MoonDash);
    }

    public bool CanUseDecoy()
    {
        return _playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.Decoy);
    }

    public PlayerSkills GetPlayerSkills()
    {
        return _playerSkills;
    }

    void SetMovementSpeed(float ms)
    {
        _CC2D.SetMovementSpeed(ms);
    }
}
