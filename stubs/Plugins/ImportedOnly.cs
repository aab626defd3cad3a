// Stand-in for assets src only imports (Doozy UI, DarkTonic Master Audio, CharacterController2D demos): the namespaces, no names used.
namespace Doozy.Engine.UI { internal static class Marker { } }
namespace Doozy.Engine.Extensions { internal static class Marker { } }
namespace DarkTonic.MasterAudio { internal static class Marker { } }
namespace CharacterController2D.Demos { internal static class Marker { } }
