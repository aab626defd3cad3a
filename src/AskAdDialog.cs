/*
 * Shows the given credit amount, then floats the dialog, passing the success and fail callbacks
 * straight through; both may be null.
 */
using System;
using UnityEngine;

public class AskAdDialog : MonoBehaviour
{
    [SerializeField] private FloatingDialog dialog;
    [SerializeField] private CreditText creditText;

    public void Float(Credit credit, Action OnSuccess = null, Action OnFail = null)
    {
        this.creditText.SetCredit(credit);
        this.dialog.Float(OnSuccess, OnFail);
    }
}
