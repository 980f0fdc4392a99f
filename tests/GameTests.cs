using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scripts in src/ through the start: its scene builder, its typed commands and the
/// stand-in's frames.
/// </summary>
public class GameTests
{
    static string Play(string scene, params string[] commands)
    {
        Program.Start();
        Engine.Load(scene);
        string status = null;
        foreach (string command in commands)
        {
            status = Program.Command(command);
        }
        return status;
    }

    [Fact]
    public void TitleLoadsGameOnlyOnS()
    {
        Assert.StartsWith("Title ", Play("Title", "A+W+R+T 0.1"));
        Assert.StartsWith("Game ", Program.Command("S 0.02"));
    }
}
