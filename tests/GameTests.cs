/*
 * Drives the game scripts through Program's Start and Command, the way a person typing at the
 * console would, and checks the status lines and scene objects that result. Play resets the
 * engine's static scene to a named scene, Run feeds it typed commands, and each command runs
 * round(seconds / 0.02) frames with its keys held. Drop, PlayerBody and Heights let a test build a
 * block layout or move the player between commands. Speaker captures the printed "sound" lines.
 * Since the engine keeps its state in statics, tests must run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scripts in src/ through the start: its scene builder, its typed commands and the
/// stand-in's frames. A test may lay out blocks from the block prefab and the player's position first.
/// </summary>
public class GameTests
{
    static string Play(string scene, params string[] commands)
    {
        // Start sets the engine's Builder, which Load needs; its Title scene is then replaced at
        // once, before any frame runs.
        Program.Start();
        Engine.Load(scene);
        return Run(commands);
    }

    /// <summary>
    /// Returns the status of the last command, or null when none is given.
    /// </summary>
    static string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands)
        {
            status = Program.Command(command);
        }
        return status;
    }

    /// <summary>
    /// Instantiates the block prefab held by the scene's MakeBlock at the given point, so the scene
    /// must be Game.
    /// </summary>
    static GameObject Drop(float x, float y, float z)
    {
        return Object.Instantiate(Object.FindObjectOfType<MakeBlock>().BlockPrefub, new Vector3(x, y, z), Quaternion.identity);
    }

    static Transform PlayerBody => Object.FindObjectOfType<Player>().transform;

    /// <summary>
    /// The height of every "Cube" in the scene, which is the child box of each block.
    /// </summary>
    static float[] Heights => Engine.Objects.Where(o => o.name == "Cube").Select(o => o.transform.position.y).ToArray();

    /// <summary>
    /// Console output is redirected here, so each PlayOneShot line "sound &lt;clip&gt;" can be
    /// counted.
    /// </summary>
    static StringWriter Speaker()
    {
        StringWriter speaker = new StringWriter();
        Console.SetOut(speaker);
        return speaker;
    }

    [Fact]
    public void TitleLoadsGameOnlyOnS()
    {
        Assert.StartsWith("Title ", Play("Title", "A+W+R+T 0.1"));
        Assert.StartsWith("Game ", Run("S 0.02"));
    }

    [Theory]
    [InlineData("GameOver")]
    [InlineData("GameClear")]
    public void EndScreenReplaysOnRAndGoesToTitleOnT(string scene)
    {
        Assert.StartsWith(scene + " ", Play(scene, "A+W+S+Q 0.1"));
        Assert.StartsWith("Game ", Run("R 0.02"));
        Engine.Load(scene);
        Assert.StartsWith("Title ", Run("T 0.02"));
    }

    [Fact]
    public void RowsFallOverAllButThreeToFiveCellsAndAreCounted()
    {
        StringWriter speaker = Speaker();
        // 4.9 s is 245 frames with no keys held; the test expects only the 25 starting cubes at y
        // 0 and no sound by then.
        Play("Game", "- 4.9");
        Assert.Equal(Enumerable.Repeat(0f, 25), Heights);
        Assert.Equal("", speaker.ToString());

        Run("- 0.2");
        float[] firstRow = Heights.Where(y => y > 0).ToArray();
        Assert.InRange(firstRow.Length, 20, 22);
        Assert.All(firstRow, y => Assert.InRange(y, 14.5f, 15f));
        MakeBlock maker = Object.FindObjectOfType<MakeBlock>();
        // A cell number maps to x = cell / 5 and z = cell % 5; for example, cell 7 is (1, 2). The
        // player moves to a cell with no block so that no falling block reaches it.
        int gap = Enumerable.Range(0, 25).First(cell => maker.Blockqty[cell / 5, cell % 5] == 0);
        PlayerBody.position = new Vector3(gap / 5, 1, gap % 5);

        Run("- 10.1");
        // Splitting on n occurrences gives n + 1 parts, so this asserts exactly two drop sounds.
        Assert.Equal(2, speaker.ToString().Split("sound drop").Length - 1);
        Assert.Equal(firstRow.Length, Heights.Count(y => y == 1));
        float[] secondRow = Heights.Where(y => y > 1).ToArray();
        Assert.InRange(secondRow.Length, 20, 22);
        Assert.All(secondRow, y => Assert.InRange(y, 15.1f, 16f));
        Assert.Equal(25 + firstRow.Length + secondRow.Length, Heights.Length);
        BlockManager bm = Object.FindObjectOfType<BlockManager>();
        Assert.Equal(firstRow.Length + secondRow.Length, maker.Blockqty.Cast<int>().Sum());
        for (int cell = 0; cell < 25; cell++)
        {
            for (int level = 0; level < 3; level++)
            {
                // For each cell with count c, levels below c must be filled and the rest empty;
                // for example, c = 2 gives true, true, false.
                Assert.Equal(level < maker.Blockqty[cell / 5, cell % 5], bm.Block[cell / 5, level, cell % 5]);
            }
        }
    }

    [Fact]
    public void BlockFallsAtThreeASecondLandsExactlyAndItsMarkerExpires()
    {
        Play("Game", "- 0.02");
        GameObject block = Drop(0, 10, 0);
        GameObject marker = Engine.Objects.Last(o => o.name == "Marker");
        // The marker sits on the top face, y 0.5, of the starting cube at (0, 0, 0), because
        // raycast points lie exactly on the face they hit.
        Assert.Equal("(0.0, 0.5, 0.0)", marker.transform.position.ToString());
        Run("- 1");
        // At three units a second, 1 s after the drop the block is near 10 - 3 = 7.
        Assert.InRange(block.transform.position.y, 6.9f, 7.1f);
        Assert.Equal("Enemy", block.transform.GetChild(0).tag);
        Run("- 2.5");
        // The swept box stops where the grown box (half + half = 1) begins, so the block rests at
        // exactly 1 on the cube at y 0.
        Assert.Equal(1f, block.transform.position.y);
        Assert.Equal("Untagged", block.transform.GetChild(0).tag);
        Run("- 4.2");
        Assert.True(marker != null);
        Run("- 0.2");
        // The marker outlives 1 + 2.5 + 4.2 = 7.7 s after the drop but not 7.9 s.
        Assert.True(marker == null);
    }

    [Fact]
    public void MarkerDropsOntoTheNextBlockWhenItsBlockIsCleared()
    {
        Play("Game", "- 0.1");
        Drop(2, 12, 2);
        Transform marker = Engine.Objects.Last(o => o.name == "Marker").transform;
        Run("Q 0.02", "E 0.1");
        // -0.49 is a hundredth above the floor's top face at -0.5, since the floor sits at y -1
        // with size 1.
        Assert.Equal(-0.49f, marker.position.y, 3);
    }

    [Fact]
    public void ArrowsTurnAndTiltTheCamera()
    {
        Assert.Contains("heading=West rotation=(0.0, -90.0, 0.0)", Play("Game", "- 1", "RightArrow 0.6"));
        Assert.Contains("heading=South rotation=(0.0, -180.0, 0.0)", Run("RightArrow 0.6"));
        Assert.Contains("heading=West rotation=(0.0, -90.0, 0.0)", Run("LeftArrow 0.6"));
        Assert.Contains("rotation=(-45.0, -90.0, 0.0)", Run("UpArrow 0.6"));
        Assert.Contains("rotation=(0.0, -90.0, 0.0)", Run("DownArrow 0.6"));
    }

    [Fact]
    public void CameraRefusesDownWithoutTiltAndTurnsWhileTilted()
    {
        Assert.Contains("heading=North rotation=(0.0, 0.0, 0.0)", Play("Game", "- 1", "DownArrow 0.6"));
        Assert.Contains("heading=North rotation=(-45.0, 0.0, 0.0)", Run("UpArrow 0.6", "RightArrow 0.6", "LeftArrow 0.6"));
    }

    [Fact]
    public void PlayerStepsByHeadingClimbsOneBlockAndNotTwo()
    {
        Play("Game", "- 0.02");
        Drop(2, 1, 1);
        Drop(1, 1, 2);
        Drop(1, 2, 2);
        Assert.Contains("player=(2.0, 1.0, 2.0)", Run("- 1", "D 0.02", "- 0.1"));
        // camera-y tracks the player's height plus 5: player y 1 gives 6 and player y 2 gives 7.
        Assert.Contains("player=(2.0, 2.0, 1.0) heading=North rotation=(0.0, 0.0, 0.0) camera-y=7.0", Run("- 0.3", "W 0.02", "- 0.1"));
        Assert.Contains("player=(1.0, 1.0, 1.0) heading=West rotation=(0.0, -90.0, 0.0) camera-y=6.0", Run("RightArrow 0.8", "S 0.02", "- 0.1"));
    }

    [Fact]
    public void PlayerTakesOneStepPerCooldownAndStaysOnTheField()
    {
        // W held for 15 frames moves the player only one cell, from z 2 to z 1.
        Assert.Contains("player=(2.0, 1.0, 1.0)", Play("Game", "- 0.4", "W 0.3"));
        PlayerBody.position = new Vector3(0, 1, 0);
        Assert.Contains("player=(0.0, 1.0, 0.0)", Run("- 0.3", "W 0.02", "- 0.3", "D 0.02"));
        PlayerBody.position = new Vector3(4, 1, 4);
        Assert.Contains("player=(4.0, 1.0, 4.0)", Run("- 0.3", "S 0.02", "- 0.3", "A 0.02"));
    }

    [Fact]
    public void QMarksTheBlockUnderThePlayerAndEClearsIt()
    {
        StringWriter speaker = Speaker();
        Assert.Contains("blocks=25 markers=25 stamps=1", Play("Game", "- 0.1", "Q 0.02"));
        Assert.Contains("player=(2.0, 0.0, 2.0) heading=North rotation=(0.0, 0.0, 0.0) camera-y=5.0 blocks=24 markers=25 stamps=0", Run("E 0.1"));
        Assert.Contains("sound clear", speaker.ToString());
    }

    [Fact]
    public void QSkipsAMarkedBlockAFifthBlockAndTheFloorAndEFreesTheSlots()
    {
        Assert.Contains("stamps=1", Play("Game", "- 0.4", "Q 0.1"));
        Assert.Contains("player=(0.0, 1.0, 0.0) heading=North rotation=(0.0, 0.0, 0.0) camera-y=6.0 blocks=25 markers=25 stamps=4",
            Run("W 0.02", "Q 0.3", "W 0.02", "Q 0.3", "D 0.02", "Q 0.3", "D 0.02", "Q 0.3"));
        Assert.Contains("player=(1.0, 0.0, 0.0) heading=North rotation=(0.0, 0.0, 0.0) camera-y=5.0 blocks=21 markers=25 stamps=0",
            Run("E 0.1", "A 0.02", "- 0.3", "Q 0.1"));
        Assert.Contains("player=(0.0, 1.0, 0.0) heading=North rotation=(0.0, 0.0, 0.0) camera-y=6.0 blocks=21 markers=25 stamps=1",
            Run("D 0.02", "- 0.3", "Q 0.1"));
    }

    [Fact]
    public void FallingBlockReachingThePlayerEndsTheGame()
    {
        Play("Game", "- 0.1");
        Drop(2, 4, 2);
        // Triggers overlap once the centres are less than 1 apart, so the block must fall from 4
        // to below 2, which takes about 0.67 s at three a second.
        Assert.StartsWith("GameOver ", Run("- 1"));
    }

    [Fact]
    public void StandingAtHeightTwentyClearsTheGame()
    {
        Play("Game", "- 0.1");
        PlayerBody.position = new Vector3(2, 20, 2);
        // Fills the column under the player from y 1 to y 19, so a single frame is enough to reach
        // the clear check.
        for (int y = 1; y < 20; y++)
        {
            Drop(2, y, 2);
        }
        Assert.StartsWith("GameClear ", Run("- 0.02"));
    }
}
