using System.Linq;
using Field;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelToolTests : GameTest
{
    [Fact]
    public void PaintedLegacySetConvertsIntoACellGroup()
    {
        SceneManager.LoadScene("Level Tools");
        foreach (var c in new[] { "key Alpha1", "key Space", "key W", "key Mouse0", "up Mouse0", "up Space" }) Run(c);
        Run("call LegacyFieldConverter.Convert PlatformSet");

        var group = Program.Find("Cell Group (7)");
        Assert.True(group.GetComponent<CellGroup>() && !group.GetComponent<PlatformSet>() && !Program.Find("Platform Set 7").activeSelf);
        Assert.Empty(group.GetComponentsInChildren<MonsterSpawner>().Concat<Component>(group.GetComponentsInChildren<ItemSpawner>()));
        var marks = group.GetComponentsInChildren<FieldObjectMark>().Select(m => $"{m.name}@{m.transform.position.x:0.##},{m.transform.position.y:0.##}");
        Assert.Equal("Cell_Front_G@0,0 Cell_Front_F@1.28,0 Cell_Front_G@2.56,0 Cell_Front_F@3.84,0 Cell_Back_G@0,1.28 Cell_Back_G@1.28,1.28 "
            + "Decorator_tree@1.28,0.6 Monster_melee@2.56,1.5 Monster_melee@1.28,1.5 FloatingObject_Coin@0.64,1.5 FloatingObject_Potion@1.92,1.5",
            string.Join(" ", marks));
    }

    /// <summary>The key map follows the drawer: a mode's key switches its tab and shows that grid's pieces; a piece's key selects its cell.</summary>
    [Fact]
    public void KeyMapFollowsTheDrawersModeAndKey()
    {
        SceneManager.LoadScene("Level Tools");
        foreach (var c in new[] { "key Alpha4", "up Alpha4", "key W", "up W" }) Run(c);
        Assert.Equal(new[] { false, false, false, true }, Program.Find("Tabs").GetComponentsInChildren<Toggle>().Select(t => t.isOn));
        var cells = Program.Find("Grid").GetComponentsInChildren<FieldGeneratorUIElement>();
        Assert.Equal(new[] { false, true, false }, cells.Take(3).Select(c => c.GetComponent<Toggle>().isOn));
        Assert.Equal(new[] { true, true, false }, cells.Take(3).Select(c => c.transform.Find("Key").GetComponent<Text>().enabled));
    }

    /// <summary>Before any mode key the drawer places the serialized mode's first piece; a tile left of the grid origin snaps to the cell left of it.</summary>
    [Fact]
    public void DrawerPlacesTheFirstPieceAndSnapsLeftOfTheOrigin()
    {
        SceneManager.LoadScene("Level Tools");
        foreach (var c in new[] { "key Space", "key Mouse0", "up Mouse0", "key LeftArrow", "wait 2.1", "up LeftArrow", "key Mouse0", "up Mouse0", "up Space" }) Run(c);
        var placed = Program.Find("Platform Set 7").transform.Find("Nears").GetComponentsInChildren<SpriteRenderer>().Skip(3)
            .Select(r => $"{r.name}@{r.transform.position.x:0.##}");
        Assert.Equal("oj_sr_ground_1(Clone)@3.84 oj_sr_ground_1(Clone)@-1.28", string.Join(" ", placed));   // the pointer rests at 4, then a little left of 0
    }

    /// <summary>A legacy bush takes one of the bush sprites.</summary>
    [Fact]
    public void LegacyBushTakesABushSprite()
    {
        var bush = new GameObject("Bush", typeof(SpriteRenderer), typeof(Bush));
        Assert.StartsWith("oj_sr_bush_", bush.GetComponent<SpriteRenderer>().sprite.name);
    }
}
