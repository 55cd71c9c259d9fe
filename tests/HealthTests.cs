/*
 * Checks health through the HealthBar slider: damage from thorns and enemies, healing from
 * potions, death with the die menu and restart, and the kill zone under the level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HealthTests : GameTest
{
    /// <summary>
    /// Standing on thorns costs 10 within 5 frames and 10 more after 100 frames. Touching the melee
    /// enemy from 1.3 units then costs 20 in one frame, taking health from 80 to 60.
    /// </summary>
    [Fact]
    public void ThornsHurtTenAgainEveryTwoSecondsAndDamageTriggersTwenty()
    {
        Place(Tiles("Thorns").First());
        Run("x5");
        Assert.Equal(90, Health);
        Run("x100");
        Assert.Equal(80, Health);

        var enemy = Enemy<EnemyMeleeBehaviour>();
        Player.transform.position = enemy.transform.position + new Vector3(-1.3f, 0);
        Run("");
        Assert.Equal(60, Health);
    }

    /// <summary>
    /// After 60 damage health is 40, and the potion object heals it to 70 and is destroyed. After
    /// another 60 damage health is 10, and the HealthPotion tile heals it to 60 and is removed.
    /// </summary>
    [Fact]
    public void PotionPickupsHealThirtyAndHealthPotionsFifty()
    {
        var stats = Player.GetComponent<PlayerStats>();
        stats.DamagePlayer(60);
        var potion = GameObject.FindGameObjectWithTag("Potion");
        Player.transform.position = potion.transform.position + new Vector3(0, 0.25f);
        Run("");
        Assert.Equal(70, Health);
        Assert.True(potion == null);

        stats.DamagePlayer(60);
        Place(Tiles("HealthPotion").First());
        Run("");
        Assert.Equal(60, Health);
        Assert.Empty(Tiles("HealthPotion"));
    }

    /// <summary>
    /// At zero health, D and Space no longer move the player. TryAgain, plus 30 frames, brings a
    /// new player and a new GameManager at full health.
    /// </summary>
    [Fact]
    public void AtZeroTheDieMenuShowsAndItsButtonRestartsTheGame()
    {
        var player = Player;
        var manager = GameManager.Instance;
        Player.GetComponent<PlayerStats>().DamagePlayer(100);
        Assert.Contains("health=0", Run(""));
        Assert.Contains("died=0", Run(""));
        Vector3 position = Position;
        Run("D x20", "Space");
        Assert.Equal(position, Position);

        Run("click TryAgain", "x30");
        Assert.NotSame(player, Player);
        Assert.True(player == null);
        Assert.NotSame(manager, GameManager.Instance);
        Assert.Contains("health=100", Run(""));
    }

    /// <summary>
    /// An enemy in the kill zone leaves the level as it is. The player in the kill zone destroys
    /// the LevelGenerator, and a new one is made.
    /// </summary>
    [Fact]
    public void TheKillZoneUnderTheLevelLoadsItAgain()
    {
        var generator = Object.FindObjectOfType<LevelGenerator>();
        Vector3 killZone = GameObject.Find("KillZone").transform.position;
        Enemy<EnemyMeleeBehaviour>().transform.position = killZone;
        Run("");
        Assert.True(generator != null);

        Player.transform.position = killZone;
        Run("");
        Assert.True(generator == null);
        Assert.NotNull(Object.FindObjectOfType<LevelGenerator>());
    }
}
