/*
 * Shows a credit price and opens the dialog; accepting runs the caller's action, then plays the
 * purchase sound, even when that action is null.
 */
using System;
using DG.Tweening;
using Field;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseDialog : FloatingDialog
{

    [SerializeField]
    private CreditText creditText = null;

    public void Float(Credit credit, Action OnAccept, Action OnReject = null)
    {
        OnAccept += () => AudioManager.PlaySound("skin_purchased");
        creditText.SetCredit(credit);
        Float(OnAccept, OnReject);
    }
}
