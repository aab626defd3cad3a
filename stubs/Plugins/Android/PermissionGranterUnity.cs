// Stand-in for the PartaGames Android permission plugin: a permission is not granted until asked, then granted (kept in memory for the run).
using System;
using System.Collections.Generic;

namespace PartaGames.Android
{
    public static class PermissionGranterUnity
    {
        static readonly HashSet<string> granted = new HashSet<string>();

        public static bool IsPermissionGranted(string permission) => granted.Contains(permission);

        public static void GrantPermission(string permission, Action<string, bool> callback)
        {
            granted.Add(permission);
            callback?.Invoke(permission, true);
        }
    }
}
