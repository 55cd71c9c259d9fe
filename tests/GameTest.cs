using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, with a fixed seed, and plays it with typed lines.</summary>
public abstract class GameTest
{
    protected readonly Game game = new Game();

    protected GameTest()
    {
        Random.InitState(1);
        game.Start();
        // Past the spawner's move at 0.5 s and the game manager's look for the player at 1 s.
        Run("x55");
    }

    protected string Run(params string[] lines)
    {
        string shown = null;
        foreach (string line in lines) shown = game.Run(line);
        return shown;
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static Vector3 Position => Player.transform.position;
    protected static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    protected static PlayerSkills Skills => Player.GetComponent<Player>().GetPlayerSkills();
    protected static float Health => GameObject.Find("HealthBar").GetComponent<UnityEngine.UI.Slider>().value;

    /// <summary>The level's tiles made from the block prefab of that name.</summary>
    protected static Transform[] Tiles(string block) => Object.FindObjectOfType<LevelGenerator>().transform.Cast<Transform>()
        .SelectMany(room => room.Cast<Transform>()).Where(tile => tile.name == block + "(Clone)").ToArray();

    /// <summary>Puts the player at rest with its feet this far above the ground under the tile's centre.</summary>
    protected static void Place(Transform tile, float x = 0, float feet = 0.05f)
    {
        Player.transform.position = tile.position + new Vector3(x, 0.2f + feet);
        Body.velocity = Vector2.zero;
    }

    protected static GameObject Enemy<T>() => GameObject.FindGameObjectsWithTag("Enemy").First(e => e.GetComponent<T>() != null);

    /// <summary>Waits until the enemy turns left at a patrol limit, runs the line, then puts the player this far in front of it, inside its patrol.</summary>
    protected void InFrontOf(GameObject enemy, float distance, string line = "")
    {
        float scale = enemy.transform.localScale.x;
        for (int frame = 0; frame < 400 && !(scale < 0 && enemy.transform.localScale.x > 0); frame++)
        {
            scale = enemy.transform.localScale.x;
            Run("");
        }
        Run(line);
        Player.transform.position = enemy.transform.position + new Vector3(-distance, 0);
        Body.velocity = Vector2.zero;
    }

    protected void Unlock(params string[] nodes)
    {
        foreach (string node in nodes) Run("click " + node);
    }
}
