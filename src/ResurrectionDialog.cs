/*
 * A revive prompt. Float fills in the revive counts and coin price, enables the coin and ad
 * buttons from the flags, stores three callbacks and opens the panel. Each button method runs its
 * stored callback and then closes the panel, so Float must run before any button method.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ResurrectionDialog : MonoBehaviour
{
    [SerializeField]
    Text titleText;
    [SerializeField]
    Text contentText;
    [SerializeField]
    Text goldText;
    [SerializeField]
    GameObject noADText;
    [SerializeField]
    Button adCoinButton;
    [SerializeField]
    Button resCoinButton;
    [SerializeField]
    FloatingUI panel;

    Action OnAd, OnCoin, OnExit;

    public void Float(int resCount, int maxResCount, int resCoin, bool canCoinRes, bool canAdRes, 
        Action OnAd, Action OnCoin, Action OnExit)
    {
        goldText.text = resCoin.ToString();
        titleText.text = Translator.GetText("ask_revive")
            .Replace("{current}", resCount)
            .Replace("{max}", maxResCount);
        contentText.text = Translator.GetText("revive_count").Replace("{max}", maxResCount);

        // Each button is only disabled here, not hidden, so its label and price stay visible.
        resCoinButton.interactable = canCoinRes;
        adCoinButton.interactable = canAdRes;

        // The no-ad notice is shown exactly when the ad button is disabled.
        noADText.SetActive(!canAdRes);

        this.OnAd = OnAd;
        this.OnCoin = OnCoin;
        this.OnExit = OnExit;
        panel.Float();
    }

    public void ResAsCoin()
    {
        // The callback runs before the panel closes, so it can still read the dialog's state.
        OnCoin();
        panel.Close();
    }

    public void ResAsAd()
    {
        OnAd();
        panel.Close();
    }

    public void Exit()
    {
        OnExit();
        panel.Close();
    }
}
