// The scenes: for each scene name the code loads, the root objects with the game's components that its scripts expect.
// Each scene's roots stand in a file of their own under Scenes/.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
    public static void Register()
    {
        PlayerLoop.RegisterScene("TitleScene", () => { Common(); Title(); TitleSettings(); });
        PlayerLoop.RegisterScene("StoreScene", () => { Common(); Lobby(); LobbyCoupon(); LobbyQuest(); LobbyWorldMap(); LobbyMiniGame(); LobbySettings(); LobbyCloud(); });
        PlayerLoop.RegisterScene("Tier Stage", () => { Common(); TierStage(); });
        PlayerLoop.RegisterScene("Quest Stage", () => { Common(); QuestStage(); });
        PlayerLoop.RegisterScene("MiniGame_JX", () => { Common(); MiniGame(); });
        PlayerLoop.RegisterScene("Level Tools", () => { Common(); LevelTools(); });
    }

    static partial void Title();
    static partial void TitleSettings();
    static partial void Lobby();
    static partial void LobbyCoupon();
    static partial void LobbyQuest();
    static partial void LobbyWorldMap();
    static partial void LobbyMiniGame();
    static partial void LobbySettings();
    static partial void LobbyCloud();
    static partial void TierStage();
    static partial void QuestStage();
    static partial void MiniGame();
    static partial void LevelTools();

    /// <summary>The camera every scene has.</summary>
    static void Common()
    {
        var camera = Root("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
    }

    /// <summary>A root object with the given components; a child is made with Child.</summary>
    public static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }

    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = Root(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
