// The "Level Tools" scene: LevelDrawer with its FieldGeneratorUI painting into a legacy platform set, a LegacyFieldConverter, and an inspector stand-in for [Button]s.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class Scenes
{
    static partial void LevelTools()
    {
        GameObject.Find("Main Camera").transform.position = new Vector3(4, 0, -10);
        InputFeed.mousePosition = new Vector3(960, 540);   // the mouse rests at the screen centre; the arrows pan the camera under it

        var set = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Legacy/Platform Set 7"));
        set.name = "Platform Set 7";

        var converter = Root("LegacyFieldConverter", typeof(LegacyFieldConverter)).GetComponent<LegacyFieldConverter>();
        SetSerialized(converter, "cellConvert", new System.Collections.Generic.Dictionary<int, string> { { 1, "G" }, { 2, "F" } });
        SetSerialized(converter, "monsterConvert", new System.Collections.Generic.Dictionary<string, string> { { "minion", "melee" } });

        // Keys: the rows QWERTYUI / ASDFGHJK / ZXCVBNML; each mode's grid holds a few legacy pieces.
        var keys = new KeyCode[8, 3];
        var rows = new[] { "QWERTYUI", "ASDFGHJK", "ZXCVBNML" };
        for (int x = 0; x < 8; x++) for (int y = 0; y < 3; y++) keys[x, y] = (KeyCode)Enum.Parse(typeof(KeyCode), rows[y][x].ToString());
        GameObject[,] Grid(params string[] pieces)
        {
            var g = new GameObject[8, 3];
            for (int i = 0; i < pieces.Length; i++) g[i, 0] = Resources.Load<GameObject>("Legacy/" + pieces[i]);
            return g;
        }
        var drawerGo = Root("LevelDrawer", typeof(LevelDrawer));
        var drawer = drawerGo.GetComponent<LevelDrawer>();
        SetSerialized(drawer, "use", true);
        SetSerialized(drawer, "camSpeed", 2f);
        SetSerialized(drawer, "cursor", Child(drawerGo, "Cursor", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        SetSerialized(drawer, "parent", set.transform.Find("Nears"));
        SetSerialized(drawer, "keys", keys);
        var near = Grid("oj_sr_ground_1", "oj_sr_ground_2");
        SetSerialized(drawer, "nearPrefabs", near);
        SetSerialized(drawer, "farPrefabs", Grid("oj_sr_ground_far_1"));
        SetSerialized(drawer, "objectPrefabs", Grid("Tree"));
        SetSerialized(drawer, "spawnerPrefabs", Grid("Monster Spawner(minion)", "Item Spawner"));

        // The key grid UI, shown with the drawer's keys and the near pieces' sprites; the drawer keeps it in step with its mode and key.
        var uiGo = Root("FieldGeneratorUI", typeof(FieldGeneratorUI));
        var element = Child(uiGo, "Element", typeof(FieldGeneratorUIElement), typeof(Toggle));
        SetSerialized(element.GetComponent<FieldGeneratorUIElement>(), "markImage", Child(element, "Mark", typeof(Image)));
        SetSerialized(element.GetComponent<FieldGeneratorUIElement>(), "keyText", Child(element, "Key", typeof(Text)));
        SetSerialized(element.GetComponent<FieldGeneratorUIElement>(), "toggle", element);
        var tabs = Child(uiGo, "Tabs");
        var ui = uiGo.GetComponent<FieldGeneratorUI>();
        SetSerialized(ui, "gridLayout", Child(uiGo, "Grid", typeof(HorizontalLayoutGroup)).transform);
        SetSerialized(ui, "elementPrefab", element);
        SetSerialized(ui, "tabs", new[] { "Near", "Far", "Object", "Spawner" }.Select(n => Child(tabs, n, typeof(Toggle)).GetComponent<Toggle>()).ToArray());
        ui.Initialize(keys);
        var sprites = new Sprite[8, 3];
        for (int x = 0; x < 8; x++) for (int y = 0; y < 3; y++) sprites[x, y] = near[x, y] ? near[x, y].GetComponent<SpriteRenderer>().sprite : null;
        ui.SetSprites(sprites);
        SetSerialized(drawer, "fieldGeneratorUI", ui);
        OneOn(ui.GetComponentsInChildren<Toggle>(true));

        Root("Inspector", typeof(Inspector));
    }

    /// <summary>As the scene's ToggleGroups: a tab or key cell turned on turns the others of its group off.</summary>
    static void OneOn(Toggle[] toggles)
    {
        foreach (var group in toggles.GroupBy(t => t.transform.parent))
            foreach (var t in group)
                t.onValueChanged.AddListener(on => { if (on) foreach (var other in group.Where(o => o != t)) other.isOn = false; });
    }
}

/// <summary>Stands in for the editor's inspector: presses a [Button] of a scene component or a table, then shows the string fields it holds.</summary>
public class Inspector : MonoBehaviour
{
    const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    public string Press(string target, string button)
    {
        var table = typeof(LevelDrawer).Assembly.GetType(target);
        object owner = table != null && typeof(ScriptableObject).IsAssignableFrom(table)
            ? table.GetProperty("instance", All).GetValue(null)
            : Program.Find(target).GetComponents<Component>().First(c => c.GetType().GetMethod(button, All) != null);
        var method = owner.GetType().GetMethod(button, All);
        var result = method.Invoke(method.IsStatic ? null : owner, BindingFlags.DoNotWrapExceptions, null, null, null);
        if (result != null) return result.ToString();
        return string.Join("\n", owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(f => f.FieldType == typeof(string) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
            .Select(f => f.Name + " = " + f.GetValue(owner)));
    }
}
