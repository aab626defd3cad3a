using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh with a data folder of its own, through the start's scenes.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        PlayerLoop.Reset();
        UnityEngine.Random.InitState(1);
        Directory.CreateDirectory(dataFolder);
        PlayerLoop.UseDataFolder(dataFolder);
        Scenes.Register();
    }

    protected static string Run(string command) => Program.Command(command);

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }
}
