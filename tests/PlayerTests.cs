/*
 * Moves and places the player in the running game and checks spawning, running, jumping, rope
 * climbing and platform drops. It also checks that the player object, its skills and its level
 * survive the move to a new level.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void ThePlayerStartsAtTheSpawnerAndTheExitLeadsToANewLevelKeepingIt()
    {
        // Positions are compared to two decimal places.
        Assert.Equal(Tiles("PlayerSpawner").Single().position.x, Position.x, 2);
        var player = Player;
        var generator = Object.FindObjectOfType<LevelGenerator>();
        // Two Add50 clicks make one full level, so the player is at level 2 before the exit is
        // reached.
        Run("click MoonsBlessing", "click Add50", "click Add50");

        // Places the player just left of the exit, so holding D walks into it.
        Place(Tiles("Exit").Single(), -1.5f);
        Run("D x25");

        // A new LevelGenerator instance shows that the level was rebuilt.
        Assert.NotSame(generator, Object.FindObjectOfType<LevelGenerator>());
        Run("x30");
        // The same player object carries over, together with its unlocked skill and its level.
        Assert.Same(player, Player);
        Assert.Equal(Tiles("PlayerSpawner").Single().position.x, Position.x, 2);
        Assert.True(Skills.IsSkillUnlocked(PlayerSkills.SkillType.MoonsBlessing));
        Assert.Contains("LEVEL 2", Run(""));
        Player.GetComponent<PlayerStats>().DamagePlayer(100);
        // A hundred damage must count as one death.
        Assert.Contains("died=1", Run(""));
    }

    [Fact]
    public void AAndDRunAndTurnTheSpriteAndDWinsWhenBothAreHeld()
    {
        float x = Position.x;
        Run("A x10");
        Assert.Equal(x - 0.72f, Position.x, 2);
        // A negative x scale flips the sprite to face left.
        Assert.Equal(-2, Player.transform.localScale.x);
        Assert.Equal(-4, Body.velocity.x);

        Run("A D x10");
        // With both keys held, D sets the velocity to the right.
        Assert.Equal(4, Body.velocity.x);
        Assert.Equal(2, Player.transform.localScale.x);
    }

    [Fact]
    public void SpaceJumpsFromTheGroundOrWithinCoyoteTimeOnly()
    {
        Run("Space");
        Assert.Equal(15, Body.velocity.y, 2);
        Run("x60");
        var air = Tiles("PlayerSpawner").Single();

        // Placing the player four units above the spawner puts them in the air, and a jump pressed
        // straight away is still accepted.
        Place(air, feet: 4);
        Run("Space");
        Assert.Equal(15, Body.velocity.y, 2);

        Run("x80");
        Place(air, feet: 4);
        // After fifteen steps of falling, Space no longer jumps, so the player keeps falling.
        Run("x15", "Space");
        Assert.True(Body.velocity.y < 0);
    }

    [Fact]
    public void OnARopeWAndSClimbAndItGivesOneJumpInTheAir()
    {
        // Row 4 of a ThreeExitsUp room: the rope hangs high above the floor there.
        var rope = Object.FindObjectOfType<LevelGenerator>().transform.Cast<Transform>()
            .First(room => room.GetComponent<RoomGenerator>().roomType == RoomTypes.RoomType.ThreeExitsUp).GetChild(44);
        Place(rope, -1.2f);
        Run("D x10", "x5");
        float y = Position.y;
        // Hanging on the rope stops the fall.
        Assert.True(Body.velocity.y > -1);
        Run("W x10");
        Assert.True(Position.y > y + 0.5f);
        y = Position.y;
        Run("S x5");
        Assert.True(Position.y < y - 0.3f);

        Run("D x20");
        // Walking off the rope makes the player fall, and the first Space in the air still jumps.
        Assert.True(Body.velocity.y < 0);
        Run("Space");
        Assert.Equal(15, Body.velocity.y, 2);
        Run("x10", "Space");
        // A second Space in the air does not restore the full jump speed.
        Assert.True(Body.velocity.y < 14);
    }

    [Fact]
    public void SWithSpaceDropsThroughAPlatform()
    {
        var platform = Tiles("Platform").First(tile => tile.parent.GetComponent<RoomGenerator>().roomType == RoomTypes.RoomType.Entry);
        // Puts the player's feet on a platform in the Entry room, and the position must stay
        // still.
        Place(platform, feet: 1);
        Run("x10");
        float y = Position.y;
        Run("x10");
        Assert.Equal(y, Position.y, 2);

        // Only S held together with Space drops the player through the platform.
        Run("S Space", "S x20");
        Assert.True(Position.y < y - 2);
    }
}
