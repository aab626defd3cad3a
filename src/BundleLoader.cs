using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads asset bundles shipped in StreamingAssets once and keeps them by name.
/// </summary>
public static class BundleLoader
{
    static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static void LoadLocal(string name, Action<AssetBundle> OnLoaded)
    {
        AssetBundle bundle;
        if (!bundles.TryGetValue(name, out bundle) || bundle == null)
            bundles[name] = bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, name));
        OnLoaded(bundle);
    }

    public static AssetBundle GetLoadedBundle(string name) => bundles[name];
}
