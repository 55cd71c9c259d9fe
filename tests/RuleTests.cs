/*
 * Tests the level and skill rules without a running game. LevelSystem turns experience into levels
 * and raises events. PlayerSkills enforces the tree's prerequisites, rival branches and point
 * cost.
 */
using Xunit;
using static PlayerSkills.SkillType;

/// <summary>The rules the jobs rest on: experience into levels, and which skills the tree lets open.</summary>
public class RuleTests
{
    [Fact]
    public void ExperienceOverSeveralLevelsRaisesEachOnceAndKeepsTheRest()
    {
        var levelSystem = new LevelSystem();
        int levelsGained = 0, experienceChanges = 0;
        levelSystem.OnLevelChanged += (sender, e) => levelsGained++;
        levelSystem.OnExperienceChanged += (sender, e) => experienceChanges++;

        // 99 experience is below one level, so the level stays 0. Adding 251 makes 350, which is
        // three levels of 100 with 50 left over, so the fraction is 0.5.
        levelSystem.AddExperience(99);
        Assert.Equal(0, levelSystem.GetLevelNumber());
        levelSystem.AddExperience(251);

        Assert.Equal(3, levelSystem.GetLevelNumber());
        Assert.Equal(3, levelsGained);
        // The level event fires once per level gained, but the experience event fires once per
        // AddExperience call.
        Assert.Equal(2, experienceChanges);
        Assert.Equal(0.5f, levelSystem.GetExperienceNormalized());
    }

    /// <summary>
    /// Builds a fresh PlayerSkills and asserts that each unlock succeeds, using the skill's name as
    /// the failure message.
    /// </summary>
    static PlayerSkills With(params PlayerSkills.SkillType[] skills)
    {
        var playerSkills = new PlayerSkills();
        foreach (var skill in skills) Assert.True(playerSkills.TryUnlockSkill(skill), skill.ToString());
        return playerSkills;
    }

    [Fact]
    public void TakingASkillClosesItsRivalsOnTheSameTier()
    {
        // After MoonDash its tier rivals ForcefulJump and SharpenedClaws are closed, while
        // CelestialWhip and FullControl stay open.
        var skills = With(MoonsBlessing, MoonDash);
        Assert.False(skills.CanSkillBeUnlocked(ForcefulJump));
        Assert.False(skills.CanSkillBeUnlocked(SharpenedClaws));
        Assert.True(skills.CanSkillBeUnlocked(CelestialWhip));
        Assert.True(skills.CanSkillBeUnlocked(FullControl));

        // CelestialWhip closes FullControl, opens Decoy, and does not lead to OmniscientRay.
        skills = With(MoonsBlessing, MoonDash, CelestialWhip);
        Assert.False(skills.CanSkillBeUnlocked(FullControl));
        Assert.True(skills.CanSkillBeUnlocked(Decoy));
        Assert.False(skills.CanSkillBeUnlocked(OmniscientRay));

        skills = With(MoonsBlessing, MoonDash, FullControl, OmniscientRay);
        Assert.False(skills.CanSkillBeUnlocked(Decoy));
        Assert.False(skills.CanSkillBeUnlocked(MoonburstDash));
        Assert.True(skills.CanSkillBeUnlocked(WWFlowState));
        Assert.True(skills.CanSkillBeUnlocked(MCFlowState));

        skills = With(MoonsBlessing, MoonDash, FullControl, OmniscientRay, WWFlowState);
        Assert.False(skills.CanSkillBeUnlocked(MCFlowState));
        Assert.True(skills.CanSkillBeUnlocked(ExplosiveImpact));
        Assert.True(skills.CanSkillBeUnlocked(DeepBreath));
        Assert.False(skills.CanSkillBeUnlocked(Enlighten));
        // Taking DeepBreath closes ExplosiveImpact, its rival on the same tier.
        Assert.True(skills.TryUnlockSkill(DeepBreath));
        Assert.False(skills.CanSkillBeUnlocked(ExplosiveImpact));
    }

    [Fact]
    public void UnlockingSpendsAPointAndIsRefusedWithoutOneOrAnOpenBranch()
    {
        var skills = new PlayerSkills();
        int unlocked = 0;
        skills.OnSkillUnlocked += (sender, e) => unlocked++;
        // MoonDash is refused before MoonsBlessing, and no point is spent, so all six remain.
        Assert.False(skills.TryUnlockSkill(MoonDash));
        Assert.Equal(6, skills.GetSkillPoints());

        foreach (var skill in new[] { MoonsBlessing, ForcefulJump, SharpenedClaws, MoonburstDash, WWFlowState, ExplosiveImpact }) Assert.True(skills.TryUnlockSkill(skill));
        Assert.Equal(0, skills.GetSkillPoints());
        Assert.Equal(6, unlocked);
        Assert.True(skills.CanSkillBeUnlocked(FullControl));
        // CanSkillBeUnlocked checks only the tree, while TryUnlockSkill also needs a point, so
        // FullControl is open but refused at zero points.
        Assert.False(skills.TryUnlockSkill(FullControl));

        skills.AddSkillPoint();
        Assert.True(skills.TryUnlockSkill(FullControl));
        Assert.Equal(0, skills.GetSkillPoints());
    }
}
