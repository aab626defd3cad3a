using Field;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ControlTests : GameTest
{
    /// <summary>Hold right, press left, let go of left: the champion turns back to the arrow still held.</summary>
    [Fact]
    public void ReleasingOneArrowTurnsToTheOneStillHeld()
    {
        SceneManager.LoadScene("Tier Stage");
        Run("wait 0.5");
        foreach (var c in new[] { "call GamePad.PressRight", "call GamePad.PressLeft", "wait 0.5", "call GamePad.ReleaseLeft" }) Run(c);
        var x = StageManager.champion.transform.position.x;
        Run("wait 0.5");
        Assert.True(StageManager.champion.transform.position.x > x);
    }

    /// <summary>A background whose centre has no sprite yet (no width) follows the camera without wrapping.</summary>
    [Fact]
    public void BackgroundWithoutWidthFollowsTheCamera()
    {
        SceneManager.LoadScene("Tier Stage");
        Run("wait 0.5");
        var bg = AdvScrollingBackground.Enable("Field.Background.Forest_1");
        bg.transform.Find("Center").GetComponent<SpriteRenderer>().sprite = null;
        Camera.main.transform.position += Vector3.right * 5;   // as the camera follows the champion
        Run("wait 0.1");
        Assert.Equal(-1, bg.transform.localPosition.x, 3);   // rate 0.2
    }
}
