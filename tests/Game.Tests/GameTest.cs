using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh with a data folder of its own, through the start's scenes.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        PlayerLoop.Frame();   // the engine's once-a-process [RuntimeInitializeOnLoadMethod] run is behind us
        PlayerLoop.Reset();
        Directory.CreateDirectory(dataFolder);
        PlayerLoop.UseDataFolder(dataFolder);
        NewProcessStatics();
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    static Dictionary<FieldInfo, object> firstStatics;

    /// <summary>As in a new process, the game's statics start from the values they had before the first test ran
    /// (static events hold only the [RuntimeInitializeOnLoadMethod] handlers).</summary>
    static void NewProcessStatics()
    {
        if (firstStatics == null)
        {
            const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var types = typeof(Player).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (var type in types) RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            firstStatics = types.SelectMany(t => t.GetFields(statics)).Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var pair in firstStatics) pair.Key.SetValue(null, pair.Value);
    }

    protected static string Run(string command) => Program.Command(command);

    public void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }
}
