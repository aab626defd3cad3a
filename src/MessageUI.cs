/*
 * Shows a one-button message using a shared MessageUI instance fetched by type name. Float sets
 * the text and the callback, then opens it; the button runs the callback and then closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 내용과 O버튼만 있으며 확정을 의미하는 다이얼로그
/// </summary>
public class MessageUI : FloatingUI
{
    [SerializeField]
    private Text contentText;

    [SerializeField]
    private Button acceptButton;

    private System.Action OnAccept;

    protected override void Initialize()
    {
        base.Initialize();

        acceptButton.onClick.AddListener(() =>
        {
            OnAccept?.Invoke();

            Close();
        });
    }

    public static void Float(string content)
    {
        // With a null callback the button only closes the message.
        Float(content, null);
    }

    public static void Float(string content, System.Action OnAccept)
    {
        var ui = CacheObjectManager.GetAsStatic<MessageUI>(nameof(MessageUI));

        ui.contentText.text = content;
        ui.OnAccept = OnAccept;

        ui.Float();
    }
}
