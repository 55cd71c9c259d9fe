/*
 * Checks the ability bar and the unlocked skills by playing typed frames: MoonDash on key 1 with
 * its cooldown and its pass through an enemy, then the whip, the decoy, the ray and Enlighten.
 * Each test judges the result by the bar text, the player's position, health or decoy flag, the
 * spawned collider objects and whether enemies are destroyed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AbilityTests : GameTest
{
    static CharacterController2D Controller => Player.GetComponent<CharacterController2D>();

    /// <summary>
    /// The dash moves the player 3 units in the frame after the press. A second press two frames
    /// later falls inside the cooldown, so those two frames add only 0.16. The bar still shows
    /// cooldown after 90 more frames and shows ready after 10 more. Key 2 holds nothing, so its
    /// three frames also add just 0.16.
    /// </summary>
    [Fact]
    public void AnUnlockedMoonDashTakesSlotOneAndKeyOneDashesThenCoolsDown()
    {
        Unlock("MoonsBlessing", "MoonDash");
        Assert.Contains("bar=[1 MoonDash ready]", Run(""));

        Run("D x5");
        Assert.Contains("bar=[1 MoonDash cooldown]", Run("D Alpha1"));
        float x = Position.x;
        Run("D");
        Assert.Equal(x + 3, Position.x, 2);

        Run("D Alpha1", "D");
        Assert.Equal(x + 3.16f, Position.x, 2);
        Assert.Contains("bar=[1 MoonDash cooldown]", Run("x90"));
        Assert.Contains("bar=[1 MoonDash ready]", Run("x10"));

        x = Position.x;
        Run("D Alpha2", "D", "D");
        Assert.Equal(x + 0.16f, Position.x, 2);
    }

    /// <summary>
    /// The enemy stands 1.2 units ahead, yet after the dash the player is more than a unit past the
    /// enemy's centre, so the enemy did not stop the dash.
    /// </summary>
    [Fact]
    public void MoonDashPassesThroughAnEnemy()
    {
        Unlock("MoonsBlessing", "MoonDash");
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 1.2f);
        Run("D", "D Alpha1", "D");
        Assert.True(Position.x > enemy.transform.position.x + 1);
    }

    /// <summary>
    /// Frames are counted from the key 2 press. Nothing exists 13 frames in. By 17 frames the
    /// WhipCollider object exists and the enemy 2 units ahead is destroyed. Ten frames later the
    /// collider is gone.
    /// </summary>
    [Fact]
    public void TheWhipShowsItsColliderFromAThirdToHalfASecondAndDestroysTheEnemyInIt()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip");
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 2);
        Run("D", "Alpha2", "x12");
        Assert.Null(GameObject.Find("WhipCollider"));
        // Destroyed objects are tested with == rather than Assert.Null, because a destroyed Unity
        // object equals null only through its == operator.
        Assert.True(enemy != null);
        Run("x4");
        Assert.NotNull(GameObject.Find("WhipCollider"));
        Assert.True(enemy == null);
        Run("x10");
        Assert.Null(GameObject.Find("WhipCollider"));
    }

    /// <summary>
    /// With only the first four nodes, key 3 sets the decoy flag but spawns nothing tagged Decoy,
    /// and the flag is clear 150 frames later. Once MCFlowState and Enlighten are unlocked, the
    /// same key spawns MoonChildDecoy.
    /// </summary>
    [Fact]
    public void DecoyHidesThePlayerForThreeSecondsAndSpawnsTheDecoyOfTheState()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip", "Decoy");
        Run("Alpha3");
        Assert.True(Controller.IsDecoyed);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Decoy"));
        Run("x150");
        Assert.False(Controller.IsDecoyed);

        Unlock("MCFlowState", "Enlighten");
        Run("x100", "Alpha3");
        Assert.Equal("MoonChildDecoy(Clone)", GameObject.FindGameObjectWithTag("Decoy").name);
    }

    /// <summary>
    /// The ray on key 2 destroys the ranged enemy 4 units ahead within 16 frames of the press, and
    /// its collider is gone 10 frames after that.
    /// </summary>
    [Fact]
    public void OmniscientRayShowsItsColliderThatDestroysEnemies()
    {
        Unlock("MoonsBlessing", "MoonDash", "FullControl", "OmniscientRay");
        var enemy = Enemy<EnemyRangeBehaviour>();
        InFrontOf(enemy, 4);
        Run("D", "Alpha2", "x16");
        Assert.NotNull(GameObject.Find("OmniscientRayCollider"));
        Assert.True(enemy == null);
        Run("x10");
        Assert.Null(GameObject.Find("OmniscientRayCollider"));
    }

    /// <summary>
    /// Key 4 shows Enlighten on cooldown at once. Twenty frames of walking into the enemy 1.5 units
    /// ahead destroy it, leave health at 100 and show about nine seconds left. After the timer
    /// reads zero and then disappears, 10 damage lands again.
    /// </summary>
    [Fact]
    public void EnlightenMakesThePlayerImmuneForTenSecondsAndDestroysEnemiesItTouches()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip", "Decoy", "MCFlowState", "Enlighten");
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 1.5f);
        Assert.Contains("4 Enlighten cooldown", Run("Alpha4"));
        Assert.Contains("health=100 LEVEL 1 enlightened=9.", Run("D x20"));
        Assert.True(enemy == null);

        Assert.Contains("enlightened=0.", Run("x460"));
        Assert.DoesNotContain("enlightened", Run("x20"));
        Player.GetComponent<PlayerStats>().DamagePlayer(10);
        Assert.Contains("health=90", Run(""));
    }
}
