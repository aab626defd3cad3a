// The lobby's mini-game roots ("StoreScene"): LobbyMiniGamePanel with its floating panel (game info, thumbnails Thumbnail_<id>,
// ticket gauge, miniGameStartButton).
using MiniGame;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LobbyMiniGame()
    {
        var root = Root("LobbyMiniGamePanel", typeof(LobbyMiniGamePanel));
        var p = root.GetComponent<LobbyMiniGamePanel>();
        // exampleImagePath is the same "Sprites/MiniGame" path that the thumbnail template is
        // given below.
        SetSerialized(p, "exampleImagePath", "Sprites/MiniGame");
        var panel = Hidden(Child(root, "miniGamePanel", typeof(FloatingUI)));
        SetSerialized(p, "panel", panel);
        Part<Text>(panel, p, "gameNameText");
        Part<Text>(panel, p, "gameContentText");
        // The high-score line carries a TransText with id minigame_high_score. The panel's
        // scoreText field holds that TransText, not the Text.
        var score = Child(panel, "highScoreText", typeof(Text), typeof(TransText));
        SetSerialized(score.GetComponent<TransText>(), "id", "minigame_high_score");
        SetSerialized(p, "scoreText", score.GetComponent<TransText>());
        SetSerialized(p, "lockPanel", Hidden(Child(panel, "lockPanel")));
        Part<Image>(panel, p, "exampleImage");
        var holder = Part<Transform>(panel, p, "thumbNailHolder").gameObject;
        // Adding ThumbnailNames to the holder means its Start gives the thumbnails under the
        // holder their Thumbnail_<id> names.
        holder.AddComponent<ThumbnailNames>();
        // The thumbnail template is built as a child of the holder itself. It points back at the
        // panel, and its toggle field holds its own Toggle.
        var thumb = Child(holder, "thumbNailPrefab", typeof(Image), typeof(Toggle), typeof(MiniGameThumbnail)).GetComponent<MiniGameThumbnail>();
        SetSerialized(thumb, "thumbnailPath", "Sprites/MiniGame");
        SetSerialized(thumb, "gamePanel", p);
        SetSerialized(thumb, "toggle", thumb.GetComponent<Toggle>());
        SetSerialized(p, "thumbNailPrefab", thumb);
        var start = Child(panel, "miniGameStartButton", typeof(Button)).GetComponent<Button>();
        // The start button is wired directly to the panel's StartSelectedGame, so a tap on
        // miniGameStartButton calls it.
        start.onClick.AddListener(p.StartSelectedGame);
        SetSerialized(p, "startButton", start);
        Part<Text>(panel, p, "ticketWaitingTimeText");
        // ticketHolder is made as a bare child, and the ticket template Toggle is built inside it.
        Part<Toggle>(Part<Transform>(panel, p, "ticketHolder").gameObject, p, "ticketPrefab");
        Child(panel, "closeButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(p.Close);
    }

    /// <summary>A child named after the field, with a T, set as that field of owner.</summary>
    static T Part<T>(GameObject parent, Component owner, string field) where T : Component
    {
        // A Transform part gets no extra component because every GameObject already has one, and
        // GetComponent<Transform> then returns the child's own. In other cases the child is named
        // after the field, so Part<Text>(panel, p, "gameNameText") builds a child gameNameText
        // with a Text and stores that Text in p.gameNameText.
        var go = Child(parent, field, typeof(T) == typeof(Transform) ? new System.Type[0] : new[] { typeof(T) });
        var part = go.GetComponent<T>();
        SetSerialized(owner, field, part);
        return part;
    }
}

/// <summary>Names the lobby's mini-game thumbnails Thumbnail_&lt;game id&gt;, so a command can reach each one.</summary>
public class ThumbnailNames : MonoBehaviour
{
    void Start()
    {
        // Thumbnails are paired with miniGameInfos by position in GetComponentsInChildren order.
        // With one info JX and two thumbnails found, the first becomes Thumbnail_JX and the second
        // keeps its name. Only thumbnails present when Start runs are renamed.
        var infos = Player_MiniGame.instance.miniGameInfos;
        int i = 0;
        foreach (var t in GetComponentsInChildren<MiniGameThumbnail>())
            if (i < infos.Count) t.name = "Thumbnail_" + infos[i++].id;
    }
}
