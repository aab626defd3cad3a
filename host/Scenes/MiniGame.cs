// The mini game's roots ("MiniGame_JX"): MiniGameField_JX (Jinx, the missile, three lanes, the lane objects, a background),
// MiniGameJXUI (hp, score, gold, gem, the 3-2-1 count, upButton/downButton, pause) and GameOverPanel (retryButton, exitButton).
using System.Collections.Generic;
using System.Linq;
using MiniGame;
using UnityEngine;
using UnityEngine.UI;
using MiniObject = MiniGame.Object;

public static partial class Scenes
{
    static partial void MiniGame()
    {
        var root = Root("MiniGameField_JX", typeof(MiniGameField_JX));
        var field = root.GetComponent<MiniGameField_JX>();
        // Each key names a serialized field of MiniGameField_JX. gameId JX is the same id the
        // retry button passes to MiniGameField.Play. spawnRate maps each lane-object type to an
        // int: Monster 5, Wall 3, Gold 2, Gem 1.
        foreach (var kv in new Dictionary<string, object> { { "gameId", "JX" }, { "ilId", "jx" }, { "m_maxHp", 3 }, { "initialSpeed", 7.5f },
            { "speedUpdateInterval", 5f }, { "addedSpeed", 0.5f }, { "lineInterval", 4f }, { "goldRate", 1 },
            { "spawnRate", new Dictionary<MiniObject.Type, int> { { MiniObject.Type.Monster, 5 }, { MiniObject.Type.Wall, 3 }, { MiniObject.Type.Gold, 2 }, { MiniObject.Type.Gem, 1 } } } })
            SetSerialized(field, kv.Key, kv.Value);
        SetSerialized(field, "jx", At(Child(root, "jx", typeof(SpriteRenderer)), -6, 0));
        // The missile starts at the same spot as jx, (-6, 0). It is tagged Player and has a
        // kinematic Rigidbody2D and a non-trigger BoxCollider2D, then is stored hidden.
        var missile = At(Child(root, "missile", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D)), -6, 0);
        missile.tag = "Player";
        missile.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        SetSerialized(field, "missile", Hidden(missile));
        SetSerialized(field, "removeX", At(Child(root, "removeX"), -12, 0).transform);
        // The three lanes sit at x 12 and y 2 - 2i, so line0 is at y 2, line1 at y 0 and line2 at
        // y -2. removeX sits at x -12 on the far side.
        SetSerialized(field, "lines", Enumerable.Range(0, 3).Select(i => At(Child(root, "line" + i), 12, 2 - 2 * i).transform).ToArray());
        // The lane objects' templates: a trigger box each, with the effect it plays when hit.
        SetSerialized(field, "prefabs", new[] { "Monster:pang", "Wall:explosion", "Gold:get", "Gem:get" }.ToDictionary(s => (MiniObject.Type)System.Enum.Parse(typeof(MiniObject.Type), s.Split(':')[0]), s =>
        {
            var o = Hidden(Child(root, s.Split(':')[0], typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(MiniObject))).GetComponent<MiniObject>();
            o.GetComponent<BoxCollider2D>().isTrigger = true;
            // m_type is parsed back from the object's name, which works because the child was
            // named with the same type string as the key.
            SetSerialized(o, "m_type", System.Enum.Parse(typeof(MiniObject.Type), o.name));
            SetSerialized(o, "effectName", s.Split(':')[1]);
            return o;
        }));
        var bg = Child(root, "background", typeof(AdvScrollingBackground));
        var center = Child(bg, "center", typeof(SpriteRenderer));
        // The background's center sprite is loaded from bg_minigame_jx and stretched 20 times
        // along x. It is the only entry in the field's bgs list.
        center.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("bg_minigame_jx");
        center.transform.localScale = new Vector3(20, 1, 1);
        SetSerialized(bg.GetComponent<AdvScrollingBackground>(), "center", center.GetComponent<SpriteRenderer>());
        SetSerialized(field, "bgs", new List<AdvScrollingBackground> { bg.GetComponent<AdvScrollingBackground>() });

        var uiRoot = Root("MiniGameJXUI", typeof(MiniGameJXUI));
        var ui = uiRoot.GetComponent<MiniGameJXUI>();
        SetSerialized(field, "ui", ui);
        SetSerialized(ui, "hpBar", GaugeBar(uiRoot, "hpBar"));
        var pool = Child(uiRoot, "textPool", typeof(TextPool));
        // The text pool's template Text is built as a child of the pool.
        SetSerialized(pool.GetComponent<TextPool>(), "textPrefab", Child(pool, "textPrefab", typeof(Text)).GetComponent<Text>());
        SetSerialized(ui, "textPool", pool);
        Child(uiRoot, "upButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.Up);
        Child(uiRoot, "downButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.Down);
        Child(uiRoot, "pauseButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.Pause);
        var pause = Hidden(Child(uiRoot, "pausePanel"));
        SetSerialized(ui, "pausePanel", pause);
        Child(pause, "resumeButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(ui.Resume);
        // Exiting from the pause panel calls Resume first and then the field's Exit, in that
        // order.
        Child(pause, "pauseExitButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(() => { ui.Resume(); field.Exit(); });

        var overRoot = Root("GameOverPanel", typeof(GameOverPanel));
        var over = overRoot.GetComponent<GameOverPanel>();
        SetSerialized(field, "gameOverPanel", over);
        // Part builds the floatingUI child on the root, and Hidden is then applied to that child's
        // GameObject. All later game-over parts are built inside this panel.
        var panel = Hidden(Part<FloatingUI>(overRoot, over, "floatingUI").gameObject);
        foreach (var text in new[] { "gameOverText", "scoreText", "highScoreText", "goldText", "gemText" }) Part<Text>(panel, over, text);
        Part<Image>(panel, over, "illustImage");
        SetSerialized(over, "ticketBar", GaugeBar(panel, "ticketBar"));
        // Retry calls MiniGameField.Play with the same id JX that the field was given as gameId.
        Part<Button>(panel, over, "retryButton").onClick.AddListener(() => MiniGameField.Play("JX"));
        Child(panel, "exitButton", typeof(Button)).GetComponent<Button>().onClick.AddListener(over.Exit);
        // panels holds a single CanvasGroup, the values child.
        SetSerialized(over, "panels", new[] { Child(panel, "values", typeof(CanvasGroup)).GetComponent<CanvasGroup>() });
        foreach (var kv in new Dictionary<string, float> { { "sizingTime", 0.3f }, { "initialSize", 3f }, { "sizingAfterDelay", 0.3f }, { "panelMovingTime", 0.3f }, { "panelMovingInterval", 0.1f } })
            SetSerialized(over, kv.Key, kv.Value);

        // GiveOwnParts runs on each of the three roots only after all their children and fields
        // have been set.
        foreach (var r in new[] { root, uiRoot, overRoot }) GiveOwnParts(r);
    }

    static GameObject At(GameObject go, float x, float y)
    {
        // Sets the world position with z 0 and returns the same object, so the call can wrap Child
        // directly.
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A toggle gauge with its cell template.</summary>
    static ToggleGuageBar GaugeBar(GameObject parent, string name)
    {
        // Used for both hpBar and ticketBar. Each bar gets a child named cell whose Toggle becomes
        // its prefab.
        var bar = Child(parent, name, typeof(ToggleGuageBar)).GetComponent<ToggleGuageBar>();
        SetSerialized(bar, "prefab", Child(bar.gameObject, "cell", typeof(Toggle)).GetComponent<Toggle>());
        return bar;
    }
}
