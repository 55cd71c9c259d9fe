/*
 * Connects the skill-tree nodes to a PlayerSkills object and works out the player's form from
 * which skills are unlocked. SetPlayerSkills must run before anything else here, because every
 * later path reads _playerSkills. It wires each node's button to TryUnlockSkill, subscribes to
 * OnSkillUnlocked and draws the nodes once. After that, each unlock redraws the nodes and then
 * raises OnPlayerStateSwitched with the form GetPlayerState picks. A skill type with no child of
 * exactly its name is skipped in both the wiring and the drawing passes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Joins the skill-tree nodes to the player's skills. Each child named after a SkillType tries to
/// unlock that skill when clicked; every node is redrawn after each unlock.
/// </summary>
public class UI_SkillTree : MonoBehaviour
{
    public class OnPlayerStateSwitchedArgs : EventArgs
    {
        public PlayerTransformationStateHandler.PlayerState stateType;
    }

    /// <summary>
    /// Listeners get the form chosen after each unlock, including when the form has not changed.
    /// </summary>
    public event EventHandler<OnPlayerStateSwitchedArgs> OnPlayerStateSwitched;

    private PlayerSkills _playerSkills;

    public void SetPlayerSkills(PlayerSkills playerSkills)
    {
        _playerSkills = playerSkills;

        foreach (PlayerSkills.SkillType skillType in Enum.GetValues(typeof(PlayerSkills.SkillType)))
        {
            Transform node = transform.Find(skillType.ToString());
            if (node != null)
            {
                // Each loop pass has its own skillType variable, so each lambda unlocks its own
                // node's skill. This listener is added at runtime, apart from any persistent
                // listeners on the button.
                node.GetComponent<Button>().onClick.AddListener(() => { _playerSkills.TryUnlockSkill(skillType); });
            }
        }

        _playerSkills.OnSkillUnlocked += PlayerSkills_OnSkillUnlocked;
        // The nodes are drawn here once so that they show the right look before any unlock
        // happens.
        UpdateVisuals();
    }

    private void PlayerSkills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedArgs e)
    {
        UpdateVisuals();
        // The nodes are redrawn before listeners hear of the new form, so a listener that reads
        // the tree sees the updated looks.
        OnPlayerStateSwitched?.Invoke(this, new OnPlayerStateSwitchedArgs { stateType = GetPlayerState() });
    }

    private void UpdateVisuals()
    {
        foreach (PlayerSkills.SkillType skillType in Enum.GetValues(typeof(PlayerSkills.SkillType)))
        {
            Transform node = transform.Find(skillType.ToString());
            if (node == null)
            {
                continue;
            }

            UI_Skill uiSkill = node.GetComponent<UI_Skill>();
            // Unlocked comes first, so a learned skill never shows as learnable even if
            // CanSkillBeUnlocked would still answer true.
            if (_playerSkills.IsSkillUnlocked(skillType))
            {
                uiSkill.SetUIStateToUnlocked();
            }
            else if (_playerSkills.CanSkillBeUnlocked(skillType))
            {
                uiSkill.SetUIStateToUnlockable();
            }
            else
            {
                uiSkill.SetUIStateToNotUnlockable();
            }
        }
    }

    /// <summary>
    /// The form the unlocked major skills give, as their tooltips' "Transform" lines say; a tier two
    /// major wins over a tier one.
    /// </summary>
    private PlayerTransformationStateHandler.PlayerState GetPlayerState()
    {
        // The checks run from the strongest form to the weakest. For example, with both
        // MoonburstDash and ExplosiveImpact unlocked, the result is WereWolf rather than
        // HalfWereWolf.
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.ExplosiveImpact)) { return PlayerTransformationStateHandler.PlayerState.WereWolf; }
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.Enlighten)) { return PlayerTransformationStateHandler.PlayerState.MoonChild; }
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.DeepBreath)) { return PlayerTransformationStateHandler.PlayerState.Hybrid; }
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.MoonburstDash)) { return PlayerTransformationStateHandler.PlayerState.HalfWereWolf; }
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.Decoy)) { return PlayerTransformationStateHandler.PlayerState.HalfMoonChild; }
        if (_playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.OmniscientRay)) { return PlayerTransformationStateHandler.PlayerState.HalfBalanced; }
        return PlayerTransformationStateHandler.PlayerState.Base;
    }
}
