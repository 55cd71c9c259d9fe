/*
 * Clicks the level window's experience buttons and reads the level, the experience fraction and
 * the skill points from the status text after each click.
 */
using Xunit;

public class LevelSystemTests : GameTest
{
    [Fact]
    public void TheLevelWindowButtonsAddExperienceAndEachLevelGivesASkillPoint()
    {
        Assert.Contains("LEVEL 1 xp=0.05 points=6", Run("click Add5"));
        Assert.Contains("LEVEL 1 xp=0.55 points=6", Run("click Add50"));
        Assert.Contains("LEVEL 2 xp=0.05 points=7", Run("click Add50"));
        // Going from level 2 at 0.05 to level 7 at 0.05 means each hundred experience is one
        // level, so 500 gives five levels and five points.
        Assert.Contains("LEVEL 7 xp=0.05 points=12", Run("click Add500"));
    }
}
