// The scenes: for each scene name the code loads, the root objects with the game's components that its scripts expect.
using UnityEngine;
using UnityEngine.StandIn;

public static class Scenes
{
    public static void Register()
    {
        PlayerLoop.RegisterScene("TitleScene", () => { });
    }

    static GameObject Root(string name, params System.Type[] components)
    {
        var go = new GameObject(name);
        foreach (var c in components) go.AddComponent(c);
        return go;
    }
}
