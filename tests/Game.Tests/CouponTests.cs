/*
 * Submits coupon codes in the store lobby and checks that each pays once, into jx's gold or the
 * player's gems. It also checks that payments and used codes survive a restart, that each refusal
 * shows its own text on the fail panel, and that a blank code does nothing.
 */
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class CouponTests : GameTest
{
    static string Text(string name) => Program.Find(name).GetComponent<Text>().text;

    [Fact]
    public void CodesPayOnceAndRefusalsShowTheirTexts()
    {
        SceneManager.LoadScene("StoreScene");
        Run("wait 0.2");
        Run("call CouponSubmitUI.Submit gold500");
        Run("call CouponSubmitUI.Submit Gem30");
        Assert.Equal(500, (int)Player.instance.GetChampion("jx").gold);
        Assert.Equal(30, (int)Player.instance.gem);
        Assert.Equal(("500", "il_jx", "30"), (Text("goldText"), Program.Find("chImage").GetComponent<Image>().sprite.name, Text("gemText")));

        // Quitting, resetting and pointing the loop at the same data folder starts a fresh
        // session, which must read the used coupons back from the save.
        PlayerLoop.Quit();
        PlayerLoop.Reset();
        PlayerLoop.UseDataFolder(dataFolder);
        SceneManager.LoadScene("StoreScene");
        Run("wait 0.2");
        // GOLD500 differs from the used gold500 only in case, so its refusal as already used shows
        // that codes are matched without regard to case.
        foreach (var (code, text) in new[] { ("GOLD500", "This coupon has already been used."), ("nosuch", "There is no such coupon."), ("OldGem", "This coupon has expired.") })
        {
            Run("call CouponSubmitUI.Submit " + code);
            Assert.Equal(text, Text("failText"));
        }
        Assert.Equal((500, 30), ((int)Player.instance.GetChampion("jx").gold, (int)Player.instance.gem));

        Run("call failPanel.Close");
        Program.Find("inputField").GetComponent<InputField>().text = "  ";
        Run("tap submitButton");   // a blank code is ignored: nothing floats, the field keeps its text
        Assert.False(Program.Find("failPanel").activeSelf);
        Assert.Equal("  ", Program.Find("inputField").GetComponent<InputField>().text);
    }
}
