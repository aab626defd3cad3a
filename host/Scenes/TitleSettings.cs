// The title's texts and quit popup ("TitleScene", after Title): the press text (translated, font from FontTable), the version,
// a loading tip shown when Play opens the loading view, and QuitPopup on the back button.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void TitleSettings()
    {
        var title = Object.FindObjectOfType<TitleScene>(true);
        Translated(FieldOf<GameObject>(title, "pressAnyKey"), "pressText", "title_press").AddComponent<FontUpdater>();
        var loading = Hidden(FieldOf<GameObject>(title, "loading"));
        var tip = Child(loading, "tipText", typeof(Text), typeof(LoadingHelper));
        SetSerialized(tip.GetComponent<LoadingHelper>(), "text", tip);
        Child(title.gameObject, "VersionText", typeof(Text), typeof(VersionText));

        // The back button floats the popup (O quits, X or back closes it), and is given to it again once it closes.
        var popup = Dialog<QuitPopup>(Root("QuitPopup", typeof(QuitPopup)), "ask_exit", null);
        InputManager.AddBackButtonEvent(popup.Float);
        popup.OnClose += () => InputManager.AddBackButtonEvent(popup.Float);
    }
}
