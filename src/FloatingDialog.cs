using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 타이틀, 내용, O버튼, X버튼이 있는 다이얼로그
/// </summary>
public class FloatingDialog : FloatingUI
{
    [SerializeField, Header("Floating Dialog")] 
    private Text titleText;

    [SerializeField]
    private Text contextText;

    /// <summary>
    /// O버튼을 눌렀을 때
    /// </summary>
    private System.Action OnAccept;

    /// <summary>
    /// X버튼을 눌렀을 때
    /// </summary>
    private System.Action OnReject;

    /// <summary>
    /// 다이얼로그를 띄웁니다.
    /// </summary>
    /// <param name="title">타이틀 텍스트에 들어갈 문자열</param>
    /// <param name="message">내용 텍스트에 들어갈 문자열</param>
    /// <param name="OnAccept">O버튼을 누르면 실행할 함수</param>
    /// <param name="OnReject">X버튼을 누르면 실행할 함수</param>
    public virtual void Float(string title, string message, System.Action OnAccept, System.Action OnReject = null)
    {
        this.titleText.text = title;
        // The title is set before the chained overloads, which fill in the message and callbacks
        // and then show the dialog.
        Float(message, OnAccept, OnReject);
    }

    /// <summary>
    /// 다이얼로그를 띄웁니다.
    /// </summary>
    /// <param name="message">내용 텍스트에 들어갈 문자열</param>
    /// <param name="OnAccept">O버튼을 누르면 실행할 함수</param>
    /// <param name="OnReject">X버튼을 누르면 실행할 함수</param>
    public virtual void Float(string message, System.Action OnAccept, System.Action OnReject = null)
    {
        // Called on its own, this overload leaves the title from the previous use.
        this.contextText.text = message;
        Float(OnAccept, OnReject);
    }

    /// <summary>
    /// 다이얼로그를 띄웁니다.
    /// </summary>
    /// <param name="OnAccept">O버튼을 누르면 실행할 함수</param>
    /// <param name="OnReject">X버튼을 누르면 실행할 함수</param>
    public virtual void Float(System.Action OnAccept, System.Action OnReject = null)
    {
        // The overload with callbacks only leaves both texts from the previous use.
        this.OnAccept = OnAccept;
        this.OnReject = OnReject;

        Float();

        if (useBackButtonClose)
        {
            // Swaps the back-button action from plain Close to Reject, so the back button runs the
            // X-button callback.
            InputManager.TryRemoveBackButtonEvent(Close);
            InputManager.AddBackButtonEvent(Reject);
        }
    }

    /// <summary>
    /// O버튼을 눌렀을 때 작동합니다.
    /// </summary>
    public void Accept()
    {
        if (OnAccept != null)
        {
            OnAccept();
        }
        InputManager.TryRemoveBackButtonEvent(Reject);
        Close();
    }

    /// <summary>
    /// X버튼을 눌렀을 때 작동합니다.
    /// </summary>
    public void Reject()
    {
        if (OnReject != null)
        {
            OnReject();
        }

        // Removes the back-button handler added in Float, so it does not stay registered once the
        // dialog closes.
        InputManager.TryRemoveBackButtonEvent(Reject);
        Close();
    }
}
