// The title's roots ("TitleScene"): TitleScene with its permission message (FloatingMessage, its text translated); Play loads the lobby;
// the analytics logger, kept across scenes.
using UnityEngine;

public static partial class Scenes
{
    static partial void Title()
    {
        var title = Root("TitleScene", typeof(TitleScene));
        var permission = Hidden(Child(title, "PermissionMessage", typeof(FloatingMessage)));
        SetSerialized(permission.GetComponent<FloatingMessage>(), "contextText", Translated(permission, "contextText", "permission_read"));
        SetSerialized(title.GetComponent<TitleScene>(), "message", permission);
        GiveOwnParts(title);
        Root("AnalyticsLogger", typeof(AnalyticsLogger));
    }
}
