/*
 * Turns on-screen button presses into events, and Initialize subscribes the champion's actions to
 * them. Arrow buttons only set a direction state; Update then fires the matching left, right or
 * stop event every frame, so movement calls repeat while a direction is held. The static Float and
 * Close show and hide one cached pad, and Close also releases the attack and sends one final stop.
 */
using System;
using UnityEngine;

public class GamePad : MonoBehaviour, Initializable
{
    [SerializeField] bool editorMode = true;

    ArrowState state = ArrowState.Stop;

    [SerializeField] UI_Skill skillB;
    [SerializeField] UI_Skill skillU;
    #region

    public event Action OnPressLeft;
    public event Action OnPressRight;
    public event Action OnPressPosion;
    public event Action OnPressJump;
    public event Action OnPressDownJump;
    public event Action OnPressDownA;
    public event Action OnPressUpA;
    public event Action OnPressB;
    public event Action OnPressU;
    public event Action OnStop;

    #endregion

    void Awake()
    {
        // editorMode is forced off in builds, whatever the inspector says.
        if (!Application.isEditor)
            editorMode = false;

        // Raising a direction event also records that direction as the state, so the following
        // frames keep firing it.
        OnPressLeft += () => { state = ArrowState.Left; };
        OnPressRight += () => { state = ArrowState.Right; };
        OnStop += () => { state = ArrowState.Stop; };
    }

    void Update()
    {
        // This runs every frame, including for the stop event, so champion.Stop is called
        // repeatedly while no arrow is held.
        if (OnPressLeft != null && state == ArrowState.Left)
            OnPressLeft();
        if (OnPressRight != null && state == ArrowState.Right)
            OnPressRight();
        if (OnStop != null && state == ArrowState.Stop)
            OnStop();
    }

    static GamePad instance;

    public static void Float()
    {
        // The pad is looked up once and kept in the static field.
        if (instance == null)
            instance = CacheObjectManager.GetAsStatic<GamePad>("Field.UI.GamePad");

        instance.gameObject.SetActive(true);
    }

    public static void Close()
    {
        // Close needs Float to have run first, since instance is set only there. It fires OnStop
        // itself because Update stops running once the object is inactive.
        instance.PressUpSkillA();
        instance.gameObject.SetActive(false);

        if (instance.OnStop != null)
            instance.OnStop();
    }

    enum ArrowState
    {
        Left,
        Stop,
        Right,
    }

    public void Initialize()
    {
        // This must run after StageManager.champion exists. Calling it again would subscribe every
        // handler a second time, so each action would run twice per press.
        var champion = Field.StageManager.champion;

        skillB.SetSkill(champion.skill_B);
        skillU.SetSkill(champion.skill_U);

        OnPressLeft += champion.MoveLeft;
        OnPressRight += champion.MoveRight;
        OnStop += champion.Stop;
        OnPressJump += champion.Jump;
        OnPressDownJump += champion.DownJump;
        OnPressDownA += champion.PressAttack;
        OnPressUpA += champion.ReleaseAttack;
        OnPressU += () => { champion.SkillU(null); };
    }

    //버튼에 매핑시킬 함수
    public void PressUpSkillA()
    {
        if (OnPressUpA != null)
            OnPressUpA();
    }

    public void PressPosion()
    {
        if (OnPressPosion != null)
            OnPressPosion();
    }


    public void PressDownJump()
    {
        if (OnPressDownJump == null)
            return;
        OnPressDownJump();
    }

    public void PressJump()
    {
        if (OnPressJump != null)
            OnPressJump();
    }

    public void PressSkillA()
    {
        if (OnPressDownA != null)
            OnPressDownA();
    }

    public void PressSkillB()
    {
        if (OnPressB != null)
            OnPressB();
    }

    public void PressSkillU()
    {
        if (OnPressU != null)
            OnPressU();
    }

    bool isLeftPressed;
    bool isRightPressed;

    /// <summary>
    /// The held flags let a release fall back to the other arrow if it is still down.
    /// </summary>
    public void PressLeft()
    {
        isLeftPressed = true;
        state = ArrowState.Left;
    }

    public void PressRight()
    {
        isRightPressed = true;
        state = ArrowState.Right;
    }

    public void ReleaseLeft()
    {
        isLeftPressed = false;
        // Releasing one arrow while the other is still held turns to the held one. A stop only
        // happens when both are up and OnStop has listeners.
        if (isRightPressed)
            state = ArrowState.Right;
        else if (OnStop != null)
            state = ArrowState.Stop;
    }

    public void ReleaseRight()
    {
        isRightPressed = false;
        if (isLeftPressed)
            state = ArrowState.Left;
        else if (OnStop != null)
            state = ArrowState.Stop;
    }
}
