/*
 * Checks that settings persist through PlayerPrefs. Picking the second language reloads the title
 * in Korean and keeps the choice for later scenes. Turning shake off in a stage shows on the lobby
 * toggle and is read by the next stage.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
    [Fact]
    public void SwitchingTheLanguageReloadsTheTitleInTheOther()
    {
        SceneManager.LoadScene("StoreScene");
        Run("wait 1");
        Run("tap SettingButton");
        try
        {
            Program.Find("languageDropdown").GetComponent<Dropdown>().value = 1;
            Run("wait 0.5");
            Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
            Assert.Contains("터치하여 시작", Run("show pressAnyKey"));
            Assert.Equal("Korean", PlayerPrefs.GetString("Language"));

            SceneManager.LoadScene("StoreScene");
            Run("wait 1");
            Run("tap SettingButton");
            Assert.Contains("설정", Run("show SettingPanel"));
            Assert.Contains("징크스", Run("show Card_jx"));
            Assert.Equal(1, Program.Find("languageDropdown").GetComponent<Dropdown>().value);
        }
        finally { Translator.SwitchLanguage("English"); }
    }

    [Fact]
    public void TheShakeSettingIsKeptAndTheStageReadsIt()
    {
        SceneManager.LoadScene("Tier Stage");
        Run("wait 1");
        Assert.True(ProCamera2DShake.Instance.enabled);
        Run("call PausePanel.SetShake False");

        SceneManager.LoadScene("StoreScene");
        Run("wait 1");
        Run("tap SettingButton");
        Assert.False(Program.Find("shakeToggle").GetComponent<Toggle>().isOn);
        SceneManager.LoadScene("Tier Stage");
        Run("wait 1");
        Assert.False(ProCamera2DShake.Instance.enabled);

        // The stage reads the setting itself as it starts, before the pause panel wakes: a new player has it on.
        PlayerPrefs.DeleteKey("CAMERA_SHAKE");
        // An empty subclass lets the test add a Stage component and call Initialize itself, with a
        // default option and the scene's champion.
        new GameObject().AddComponent<PlainStage>().Initialize(new Field.Stage.GenerateOption(), Object.FindObjectOfType<Champion>());
        Assert.True(ProCamera2DShake.Instance.enabled);
    }

    class PlainStage : Field.Stage { }
}
