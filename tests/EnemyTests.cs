/*
 * Drives the melee and ranged enemies through typed frames and reads each enemy's animator state
 * by its full path. The tests check patrol, chase and attack, how a decoy changes what enemies
 * see, and enemy deaths from damage, arrows and being landed on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    /// <summary>
    /// True when the current state hash on layer 0 equals the hash of the given full path, such as
    /// Base.Patrol.
    /// </summary>
    static bool In(GameObject enemy, string state) =>
        enemy.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash(state);

    /// <summary>
    /// The PatrolLimit tiles within a unit of the enemy's height bound its patrol, using the
    /// nearest tile on each side. Across 50 checks five frames apart, the enemy stays within half a
    /// unit of those limits, stays in Patrol and flips its x scale at least twice.
    /// </summary>
    [Fact]
    public void AnEnemyPatrolsTurningAtThePatrolLimits()
    {
        var enemy = Enemy<EnemyMeleeBehaviour>();
        float x = enemy.transform.position.x;
        var limits = Tiles("PatrolLimit").Where(t => System.Math.Abs(t.position.y - enemy.transform.position.y) < 1).Select(t => t.position.x).ToArray();
        float left = limits.Where(l => l < x).Max(), right = limits.Where(l => l > x).Min();
        float scale = enemy.transform.localScale.x;
        int turns = 0;
        for (int i = 0; i < 50; i++)
        {
            Run("x5");
            Assert.InRange(enemy.transform.position.x, left - 0.5f, right + 0.5f);
            Assert.True(In(enemy, "Base.Patrol"));
            if (enemy.transform.localScale.x != scale) turns++;
            scale = enemy.transform.localScale.x;
        }
        Assert.True(turns >= 2);
    }

    /// <summary>
    /// At 3 units the enemy is chasing from the next frame. Within 80 more frames it is attacking,
    /// and health has fallen to 80.
    /// </summary>
    [Fact]
    public void AnEnemyThatSpotsThePlayerChasesItAndAttacksInRange()
    {
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 3);
        Run("");
        Assert.True(In(enemy, "Base.AttackSubMachine.ChasePlayer"));
        Run("x80");
        Assert.True(In(enemy, "Base.AttackSubMachine.AttackPlayer"));
        Assert.Equal(80, Health);
    }

    /// <summary>
    /// The decoy is used before the player is put 3 units ahead, so the enemy keeps patrolling.
    /// With the later nodes unlocked the decoy spawns, and the enemy 4 units ahead starts to chase.
    /// </summary>
    [Fact]
    public void ADecoyedPlayerIsNotSpottedButTheDecoyIs()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip", "Decoy");
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 3, "Alpha3");
        Run("x5");
        Assert.True(In(enemy, "Base.Patrol"));

        Unlock("MCFlowState", "Enlighten");
        Run("x250");
        InFrontOf(enemy, 4);
        Run("Alpha3", "x5");
        Assert.True(In(enemy, "Base.AttackSubMachine.ChasePlayer"));
    }

    [Fact]
    public void AnEnemyWhoseDecoyIsGoneGoesBackToItsPatrol()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip", "Decoy", "MCFlowState", "Enlighten");
        // The entry room has no patrol limit for the enemy's sight to meet.
        Vector3 spawn = Position;
        var enemy = Enemy<EnemyMeleeBehaviour>();
        InFrontOf(enemy, 4);
        enemy.transform.position = spawn + new Vector3(4, 0.1f);
        Player.transform.position = spawn;
        Run("D", "Alpha3", "x5");
        // Once the decoy has spawned, the enemy is out of its patrol state.
        Assert.False(In(enemy, "Base.Patrol"));

        // The decoy returns to the player on the floor above, out of the enemy's sight, and is gone.
        Place(Tiles("Ground").Where(t => System.Math.Abs(t.position.x - spawn.x) < 1 && t.position.y < spawn.y + 11).OrderBy(t => -t.position.y).First());
        Run("x200");
        Assert.True(GameObject.FindGameObjectWithTag("Decoy") == null);
        Assert.True(In(enemy, "Base.Patrol"));
    }

    /// <summary>
    /// One point of damage is enough to destroy either kind of enemy within one frame.
    /// </summary>
    [Fact]
    public void AnEnemyWhoseHealthRunsOutIsDestroyed()
    {
        var enemy = Enemy<EnemyMeleeBehaviour>();
        var archer = Enemy<EnemyRangeBehaviour>();
        enemy.GetComponent<EnemyMeleeBehaviour>().GetDamage(1);
        archer.GetComponent<EnemyRangeBehaviour>().GetDamage(1);
        Run("");
        Assert.True(enemy == null && archer == null);
    }

    /// <summary>
    /// The first arrow appears within 3 frames and is gone within 30 more, taking health to 80. A
    /// second ranged enemy is then put 1.2 units left of the archer, between it and the player, and
    /// the next arrow destroys it within 10 frames.
    /// </summary>
    [Fact]
    public void TheRangedEnemyShootsArrowsThatHitThePlayerOrAnEnemyAndEnd()
    {
        var archer = Enemy<EnemyRangeBehaviour>();
        InFrontOf(archer, 4);
        Run("x3");
        var arrow = GameObject.FindGameObjectWithTag("EnemyProjectile");
        Assert.True(arrow != null);
        Run("x30");
        Assert.True(arrow == null);
        Assert.Equal(80, Health);

        // Just before the next shot, another enemy stands in its way.
        var other = GameObject.FindGameObjectsWithTag("Enemy").First(e => e != archer && e.GetComponent<EnemyRangeBehaviour>() != null);
        Run("x40");
        other.transform.position = archer.transform.position + new Vector3(-1.2f, 0);
        Run("x10");
        Assert.True(other == null);
    }

    /// <summary>
    /// Falling from 2 units above onto the melee enemy destroys it within 20 frames and leaves
    /// health at 100.
    /// </summary>
    [Fact]
    public void LandingOnAnEnemyWithTheFeetDestroysIt()
    {
        var enemy = Enemy<EnemyMeleeBehaviour>();
        Player.transform.position = enemy.transform.position + new Vector3(0, 2);
        Run("x20");
        Assert.True(enemy == null);
        Assert.Equal(100, Health);
    }
}
