/*
 * Shows a dialog with a message and accept and reject buttons, using a shared DialogUI instance
 * fetched by type name. The static Float sets the text and both callbacks, then opens the dialog.
 * Each button runs its callback, if any, and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 내용과 O버튼, X버튼이 있는 다이얼로그
/// </summary>
public class DialogUI : FloatingUI
{
    [SerializeField]
    private Text contentText;

    [SerializeField]
    private Button acceptButton;

    [SerializeField]
    private Button rejectButton;

    private System.Action OnAccept;

    private System.Action OnReject;

    protected override void Initialize()
    {
        base.Initialize();

        acceptButton.onClick.AddListener(() =>
        {
            OnAccept?.Invoke();

            Close();
        });

        rejectButton.onClick.AddListener(() =>
        {
            OnReject?.Invoke();

            Close();
        });
    }

    public static void Float(string content, System.Action OnAccept = null, System.Action OnReject = null)
    {
        var ui = CacheObjectManager.GetAsStatic<DialogUI>(nameof(DialogUI));

        ui.contentText.text = content;
        // The callbacks are replaced on every call, so a second Float before the dialog closes
        // drops the first caller's handlers.
        ui.OnAccept = OnAccept;
        ui.OnReject = OnReject;

        ui.Float();
    }
}
