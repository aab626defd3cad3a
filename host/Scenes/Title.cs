// The title's roots ("TitleScene"): TitleScene with its permission message (FloatingMessage); Play loads the lobby;
// the analytics logger, kept across scenes.
using UnityEngine;

public static partial class Scenes
{
    static partial void Title()
    {
        var title = Root("TitleScene", typeof(TitleScene));
        SetSerialized(title.GetComponent<TitleScene>(), "message", Hidden(Child(title, "PermissionMessage", typeof(FloatingMessage))));
        GiveOwnParts(title);
        Root("AnalyticsLogger", typeof(AnalyticsLogger));
    }
}
