/*
 * Clicks skill-tree nodes in the running game and checks the points spent, each node's sprite and
 * the link objects. It also checks the player's state and animator controller that follow from the
 * major skills taken.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PlayerSkills.SkillType;

public class SkillTests : GameTest
{
    /// <summary>
    /// Returns the name of the sprite shown on a node's Image.
    /// </summary>
    static string Look(string node) => GameObject.Find(node).GetComponent<Image>().sprite.name;

    [Fact]
    public void ClickingANodeUnlocksItsSkillWhenTheRulesAllowAndAPointIsLeft()
    {
        // A click on MoonDash before MoonsBlessing is refused, and all six points stay.
        Unlock("MoonDash");
        Assert.Equal(6, Skills.GetSkillPoints());
        Assert.False(Skills.IsSkillUnlocked(MoonDash));

        // Only MoonsBlessing and MoonDash succeed, which leaves four points. ForcefulJump is now a
        // closed rival, and B_1 is shown as unlearnable.
        Unlock("MoonsBlessing", "MoonDash", "ForcefulJump", "B_1");
        Assert.Equal(4, Skills.GetSkillPoints());
        Assert.True(Skills.IsSkillUnlocked(MoonDash));
        Assert.False(Skills.IsSkillUnlocked(ForcefulJump));
        Assert.Equal("learned", Look("MoonDash"));
        Assert.Equal("learnable", Look("CelestialWhip"));
        Assert.Equal("unlearnable", Look("ForcefulJump"));
        Assert.Equal("unlearnable", Look("B_1"));
        Assert.NotNull(GameObject.Find("ToCelestialWhip"));
        Assert.NotNull(GameObject.Find("ToMoonDash"));
        // A link object exists toward each taken or open node, but none toward the closed rival.
        Assert.Null(GameObject.Find("ToForcefulJump"));

        // The four remaining points go to CelestialWhip, Decoy, MCFlowState and Enlighten.
        // DeepBreath is then refused for lack of points, yet still shows as learnable.
        Unlock("CelestialWhip", "Decoy", "MCFlowState", "Enlighten", "DeepBreath");
        Assert.Equal(0, Skills.GetSkillPoints());
        Assert.False(Skills.IsSkillUnlocked(DeepBreath));
        Assert.Equal("learnable", Look("DeepBreath"));
    }

    /// <summary>
    /// Three major skills give a half form with no controller, and five give the full form with its
    /// own controller.
    /// </summary>
    [Theory]
    [InlineData("MoonDash CelestialWhip Decoy", "state=HalfMoonChild controller=none")]
    [InlineData("MoonDash CelestialWhip Decoy MCFlowState Enlighten", "state=MoonChild controller=MoonChild")]
    [InlineData("ForcefulJump SharpenedClaws MoonburstDash", "state=HalfWereWolf controller=none")]
    [InlineData("ForcefulJump SharpenedClaws MoonburstDash WWFlowState ExplosiveImpact", "state=WereWolf controller=WereWolf")]
    [InlineData("MoonDash FullControl OmniscientRay", "state=HalfBalanced controller=none")]
    [InlineData("MoonDash CelestialWhip Decoy MCFlowState DeepBreath", "state=Hybrid controller=Hybrid")]
    public void TheStateFollowsTheUnlockedMajorSkillsAndTheFullFormsLoadTheirController(string path, string shown)
    {
        Unlock("MoonsBlessing");
        Unlock(path.Split(' '));
        Assert.Contains(shown, Run(""));
        var controller = Player.GetComponentInChildren<Animator>().runtimeAnimatorController;
        // A loaded controller must be the same asset stored in Resources under
        // Animation/name/name.
        if (controller != null) Assert.Same(Resources.Load("Animation/" + controller.name + "/" + controller.name), controller);
    }
}
