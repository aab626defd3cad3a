// Stand-in for Sirenix Odin Serializer: the Serialized* bases (plain bases; the engine's data loader fills their fields)
// and the namespaces src imports without using a name from them.
namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
    public abstract class SerializedScriptableObject : UnityEngine.ScriptableObject { }
}

namespace Sirenix.Serialization { internal static class Marker { } }
namespace Sirenix.Utilities { internal static class Marker { } }
