using System;
using System.IO;
using StandIn;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player does: a scene load, then the player's commands. What the game
/// prints (audio, ads, scene loads, logs) is kept in Output.
/// </summary>
public abstract class PlayTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly Player player;

    protected PlayTest(string server = null)
    {
        Host.Reset();
        Console.SetOut(output);
        player = new Player(server);
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }

    /// <summary>Forgets what was printed so far.</summary>
    protected void ClearOutput() { output.GetStringBuilder().Clear(); }

    protected GameManager Load(string scene)
    {
        SceneManager.LoadScene(scene);
        return GameManager.Instance;
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) player.Run(line);
    }

    protected static string Data(string file) { return "@" + Path.Combine(AppContext.BaseDirectory, "data", file); }
}
