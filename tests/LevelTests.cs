/*
 * Rebuilds the level several times and checks each layout against the placement rules. The rooms
 * are read as a 4x4 grid, and the tiles of each room are matched against the JSON templates for
 * its room type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static RoomTypes.RoomType;

public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the generator's child rooms in order, row by row: child i goes to row i/4 and column
    /// i%4, so child 6 lands in row 1, column 2.
    /// </summary>
    static RoomTypes.RoomType[,] Layout(out Transform[] rooms)
    {
        rooms = UnityEngine.Object.FindObjectOfType<LevelGenerator>().transform.Cast<Transform>().ToArray();
        var level = new RoomTypes.RoomType[4, 4];
        for (int i = 0; i < rooms.Length; i++) level[i / 4, i % 4] = rooms[i].GetComponent<RoomGenerator>().roomType;
        return level;
    }

    [Fact]
    public void HoldingRBuildsANewLayoutThatKeepsTheRulesWithRoomsFromTheirTemplates()
    {
        var layouts = new HashSet<string>();
        for (int load = 0; load < 6; load++)
        {
            var level = Layout(out var rooms);
            var cells = level.Cast<RoomTypes.RoomType>().ToArray();
            // The joined row-by-row types act as a key, so repeated layouts collapse and only
            // distinct ones are counted.
            layouts.Add(string.Join(",", cells.AsEnumerable()));
            Assert.Equal(16, rooms.Length);
            Assert.Single(cells, type => type == Entry);
            Assert.Contains(Entry, cells.Take(4));
            Assert.Single(cells, type => type == Exit);
            Assert.Contains(Exit, cells.Skip(12));
            for (int row = 0; row < 3; row++)
            {
                // Every pair of neighbouring rows needs some column where the room above opens up
                // and the room below opens down.
                Assert.Contains(Enumerable.Range(0, 4), col => level[row, col] == ThreeExitsUp && level[row + 1, col] == ThreeExitsDown);
            }
            for (int row = 0; row < 4; row++)
            {
                // The outer columns may not hold TwoExits, the inner columns may not hold one-exit
                // rooms, and a one-exit room may not open toward the wall beside it.
                Assert.NotEqual(TwoExits, level[row, 0]);
                Assert.NotEqual(TwoExits, level[row, 3]);
                Assert.DoesNotContain(level[row, 1], new[] { OneExitLeft, OneExitRight });
                Assert.DoesNotContain(level[row, 2], new[] { OneExitLeft, OneExitRight });
                Assert.NotEqual(OneExitRight, level[row, 0]);
                Assert.NotEqual(OneExitLeft, level[row, 3]);
            }
            foreach (var room in rooms)
            {
                var type = room.GetComponent<RoomGenerator>().roomType;
                var templates = JsonUtility.FromJson<Room>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Rooms", type + ".json"))).Rooms;
                // Each tile's name without the "(Clone)" suffix is turned into its index in
                // Game.BlockNames, which gives a sequence that can be compared with a template.
                var blocks = room.Cast<Transform>().Select(tile => Array.IndexOf(Game.BlockNames, tile.name.Replace("(Clone)", ""))).ToArray();
                Assert.Contains(templates, template => template.template.SequenceEqual(blocks));
            }
            // Presses R and then runs one empty step, so the next pass reads the rebuilt level.
            Run("R", "");
        }
        // Six loads must produce at least two different layouts.
        Assert.True(layouts.Count > 1);
        Assert.Contains("X", Run("map"));
    }
}
