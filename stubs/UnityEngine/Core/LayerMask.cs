// Stand-in for the Unity engine: LayerMask with a fixed layer table holding every layer name src uses.
namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// The layer names here are a fixed table. In Unity they come from the project's tag and
        /// layer settings.
        /// </summary>
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Ground"; names[9] = "Blocking Ground"; names[10] = "Hitable Object"; names[11] = "Hitable Champion"; names[12] = "Attack";
        }

        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++) if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
