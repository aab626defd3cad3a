using System.Linq;
using Field;
using UnityEngine;
using UnityEngine.SceneManagement;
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
}
