/*
 * Shows a dialog that opens the app's store page and reports the choice through the static
 * Event_Market: (sender, true) on confirm, (sender, false) on cancel. A PlayerPrefs flag set to 1
 * makes Awake show it once at start, and then the flag is cleared.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class AndroidMarketEvent : MonoBehaviour
{
    public static event System.Action<string, bool> Event_Market;

    [SerializeField] FloatingDialog ui;

    void Awake()
    {
        if(PlayerPrefs.GetInt("GO ANDROID STORE", 0) == 1)
        {
            this.Float();
            PlayerPrefs.SetInt("GO ANDROID STORE", 0);
        }
    }

    public void Float(string sender)
    {
        this.ui.Float(() =>
        {
            Application.OpenURL("market://details?id=com.example.runnerapp");
            // Without subscribers the store page is still opened; only the report is skipped.
            if(null == Event_Market)
            {
                return;
            }
            Event_Market(sender, true);
        },
        () =>
        {
            if(null == Event_Market)
            {
                return;
            }
            Event_Market(sender, false);
        });
    }

    public void Float()
    {
        var sender = PlayerPrefs.GetString("STORE EVENT SENDER");
        this.Float(sender);
    }
}
