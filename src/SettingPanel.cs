/*
 * Runs a settings screen with three optional controls, each skipped in Awake when it is
 * unassigned. A button copies the player's id to the system clipboard. A toggle stores camera
 * shake as a 0/1 int in PlayerPrefs. A dropdown is filled from the translator's language list. The
 * dropdown's option order matches the cached languages array, so a selected index maps straight
 * back to a language name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    [Header("Shake")]
    [SerializeField]
    private Toggle shakeToggle;

    [Header("Language")]
    [SerializeField]
    private Dropdown languageDropdown;

    [SerializeField]
    private Button idCopyButton;

    private string[] languages;

    private void Awake()
    {
        if (idCopyButton != null)
        {
            idCopyButton.onClick.AddListener(() =>
            {
                // A TextEditor is used only as a route to the clipboard: it is given the text,
                // focused, and then Copy places the id on the system clipboard.
                TextEditor t = new TextEditor();
                t.text = AdvStaticComponent<Player>.instance.id;
                t.OnFocus();
                t.Copy();
            });
        }

        if (shakeToggle != null)
        {
            shakeToggle.onValueChanged.AddListener(SetShake);
            // When the key is missing the default is 1, so shake starts enabled.
            SetShake(PlayerPrefs.GetInt("CAMERA_SHAKE", 1) == 1);
        }

        if (languageDropdown != null)
        {
            Debug.Log(Translator.language);
            languages = Translator.languages;
            languageDropdown.AddOptions(languages.Select(t => new Dropdown.OptionData(t)).ToList());
            // This selects the option for the current language, which works only because the
            // options were added in the same order as languages.
            languageDropdown.value = languages.IndexOf(Translator.language);
        }
    }

    public void SetShake(bool flag)
    {
        PlayerPrefs.SetInt("CAMERA_SHAKE", flag ? 1 : 0);
        // A Toggle raises onValueChanged only when the value actually changes, so calling this
        // from the toggle's own listener does not recurse.
        shakeToggle.isOn = flag;
    }

    public void SelectLanguage(int index)
    {
        // The index is a dropdown position and is used directly on the array cached in Awake.
        Translator.SwitchLanguage(languages[index]);
    }
}
