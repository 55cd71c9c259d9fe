/*
 * Tracks skill points and the set of unlocked skills for one player, with the branching skill tree
 * encoded in CanSkillBeUnlocked. TryUnlockSkill is the public entry point. It checks the tree
 * rule, then that at least one point remains, and only then lets UnlockSkill spend the point,
 * record the skill, and raise OnSkillPointsChanged followed by OnSkillUnlocked. AddSkillPoint also
 * raises OnSkillPointsChanged, so listeners see every change to the balance.
 */
using System;
using System.Collections.Generic;

public class PlayerSkills
{
    public class OnSkillUnlockedArgs : EventArgs
    {
        public SkillType skillType;
    }

    // Temporally changed to 6 to testing purpose
    private int _skillPoints = 6;

    
    /// <summary>
    /// Used as a set: UnlockSkill checks before adding, so each type appears in it at most once.
    /// </summary>
    private List <SkillType> _unlockedSkillTypeList;

    public event EventHandler OnSkillPointsChanged;
    public event EventHandler<OnSkillUnlockedArgs> OnSkillUnlocked;

    /// <summary>
    /// None has no case of its own; it falls to the default branch in CanSkillBeUnlocked and is
    /// always allowed.
    /// </summary>
    public enum SkillType
    {
        None,
        MoonsBlessing,
        ForcefulJump,
        MoonDash,
        SharpenedClaws,
        FullControl,
        CelestialWhip,
        MoonburstDash,
        OmniscientRay,
        Decoy,
        WWFlowState,
        MCFlowState,
        ExplosiveImpact,
        DeepBreath,
        Enlighten
    }

    public PlayerSkills()
    {
        _unlockedSkillTypeList = new List<SkillType>();
    }

    public void AddSkillPoint(int points = 1)
    {
        _skillPoints += points;
        OnSkillPointsChanged?.Invoke(this, EventArgs.Empty);
    }

    public int GetSkillPoints()
    {
        return _skillPoints;
    }

    private void UnlockSkill(SkillType skillType)
    {
        // Unlocking a skill that is already unlocked costs nothing and raises no events, but
        // TryUnlockSkill still returns true in that case.
        if (!IsSkillUnlocked(skillType))
        {
            // There is no check for points here; TryUnlockSkill confirms the balance is above 0
            // before calling.
            _skillPoints--;
            OnSkillPointsChanged?.Invoke(this, EventArgs.Empty);
            _unlockedSkillTypeList.Add(skillType);
            // The points event fires before the skill is added, so OnSkillPointsChanged handlers
            // still see it as locked. OnSkillUnlocked fires after it is added.
            OnSkillUnlocked?.Invoke(this, new OnSkillUnlockedArgs { skillType = skillType });
        }
    }

    public bool IsSkillUnlocked(SkillType skillType)
    {
        return _unlockedSkillTypeList.Contains(skillType);
    }
    public bool CanSkillBeUnlocked(SkillType skillType)
    {
        switch (skillType)
        {
            // default shares the MoonsBlessing branch, so MoonsBlessing and any type not listed
            // have no prerequisite.
            default:
            case SkillType.MoonsBlessing: return true;
            // ForcefulJump and MoonDash are rival branches after MoonsBlessing: taking one closes
            // the other. Because of that, the !MoonDash checks on the ForcefulJump side always
            // pass.
            case SkillType.ForcefulJump:
                return IsSkillUnlocked(SkillType.MoonsBlessing) &&
                        !IsSkillUnlocked(SkillType.MoonDash);
            
            case SkillType.MoonDash:
                return IsSkillUnlocked(SkillType.MoonsBlessing) &&
                        !IsSkillUnlocked(SkillType.ForcefulJump);
            
            case SkillType.SharpenedClaws:
                return IsSkillUnlocked(SkillType.ForcefulJump) &&
                        !IsSkillUnlocked(SkillType.MoonDash);
            
            // Always open after ForcefulJump. On the MoonDash branch it stays open only until
            // SharpenedClaws or CelestialWhip is taken; for example, MoonsBlessing → MoonDash →
            // CelestialWhip closes it.
            case SkillType.FullControl:
                return IsSkillUnlocked(SkillType.ForcefulJump) ||
                       (IsSkillUnlocked(SkillType.MoonDash) &&
                        !IsSkillUnlocked(SkillType.SharpenedClaws) &&
                        !IsSkillUnlocked(SkillType.CelestialWhip));
            
            // CelestialWhip is the MoonDash branch's alternative to FullControl; taking either one
            // blocks the other.
            case SkillType.CelestialWhip:
                return IsSkillUnlocked(SkillType.MoonDash) &&
                        !IsSkillUnlocked(SkillType.FullControl) &&
                        !IsSkillUnlocked(SkillType.SharpenedClaws);
            
            // MoonburstDash is always open after SharpenedClaws. Via FullControl it is open only
            // while neither OmniscientRay nor Decoy has been taken.
            case SkillType.MoonburstDash:
                return IsSkillUnlocked(SkillType.SharpenedClaws) ||
                       (IsSkillUnlocked(SkillType.FullControl) &&
                        !IsSkillUnlocked(SkillType.OmniscientRay) &&
                        !IsSkillUnlocked(SkillType.Decoy));
            
            case SkillType.OmniscientRay:
                return IsSkillUnlocked(SkillType.FullControl) &&
                        !IsSkillUnlocked(SkillType.MoonburstDash) &&
                        !IsSkillUnlocked(SkillType.Decoy);
            
            // Decoy can be reached from FullControl or CelestialWhip, and it closes once
            // MoonburstDash or OmniscientRay is taken.
            case SkillType.Decoy:
                return (IsSkillUnlocked(SkillType.FullControl) || IsSkillUnlocked(SkillType.CelestialWhip)) &&
                        !IsSkillUnlocked(SkillType.MoonburstDash) &&
                        !IsSkillUnlocked(SkillType.OmniscientRay);
            
            // After OmniscientRay, WWFlowState and MCFlowState exclude each other. MoonburstDash
            // and Decoy each lead directly to one of them.
            case SkillType.WWFlowState:
                return IsSkillUnlocked(SkillType.MoonburstDash) ||
                       (IsSkillUnlocked(SkillType.OmniscientRay) &&
                        !IsSkillUnlocked(SkillType.MCFlowState));
            
            case SkillType.MCFlowState:
                return IsSkillUnlocked(SkillType.Decoy) ||
                       (IsSkillUnlocked(SkillType.OmniscientRay) &&
                        !IsSkillUnlocked(SkillType.WWFlowState));
            
            // Final tier: after WWFlowState, ExplosiveImpact and DeepBreath exclude each other.
            // After MCFlowState, Enlighten and DeepBreath exclude each other.
            case SkillType.ExplosiveImpact:
                return IsSkillUnlocked(SkillType.WWFlowState) &&
                        !IsSkillUnlocked(SkillType.DeepBreath) &&
                        !IsSkillUnlocked(SkillType.Enlighten);
            
            case SkillType.DeepBreath:
                return IsSkillUnlocked(SkillType.MCFlowState) ||
                       (IsSkillUnlocked(SkillType.WWFlowState) &&
                        !IsSkillUnlocked(SkillType.Enlighten) &&
                        !IsSkillUnlocked(SkillType.ExplosiveImpact));
            
            case SkillType.Enlighten:
                return IsSkillUnlocked(SkillType.MCFlowState) &&
                        !IsSkillUnlocked(SkillType.ExplosiveImpact) &&
                        !IsSkillUnlocked(SkillType.DeepBreath);
        }
    }

    public bool TryUnlockSkill(SkillType skillType)
    {
        // The tree rule is checked first and the balance second. Either failure returns false and
        // changes nothing. With the starting 6 points, six unlocks are possible before any
        // level-up.
        if (CanSkillBeUnlocked(skillType))
        {
            if (_skillPoints > 0)
            {
                UnlockSkill(skillType);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

}
