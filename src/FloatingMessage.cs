using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 내용과 O버튼만 있으며 확정을 의미하는 다이얼로그
/// </summary>
public class FloatingMessage : FloatingUI
{
    [SerializeField, Header("Floating Message")]
    private Text contextText;

    private System.Action OnAccept;

    /// <summary>
    /// 메시지를 띄웁니다.
    /// </summary>
    /// <param name="OnAccept">O버튼을 눌렀을 때 실행할 함수</param>
    public void Float(System.Action OnAccept)
    {
        // This overload leaves the message text from the previous use.
        this.OnAccept = OnAccept;

        Float();
    }

    /// <summary>
    /// 메시지를 띄웁니다.
    /// </summary>
    /// <param name="message">내용 텍스트에 들어갈 문자열</param>
    /// <param name="OnAccept">O버튼을 눌렀을 때 실행할 함수</param>
    public void Float(string message, System.Action OnAccept = null)
    {
        this.contextText.text = message;

        Float(OnAccept);
    }

    /// <summary>
    /// O버튼을 눌렀을 때 작동합니다.
    /// </summary>
    public void Accept()
    {
        // The callback runs before Close, so it sees the message while it is still open.
        if (OnAccept != null)
        {
            OnAccept();
        }
        Close();
    }
}
