/*
 * Fills in the credit text and floats the panel; Reset fills both fields from the children when
 * the component is added or reset in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetAdRewardMessage : MonoBehaviour
{
    [SerializeField] CreditText creditText;
    [SerializeField] FloatingUI panel;
 
    void Reset()
    {
        panel = GetComponentInChildren<FloatingUI>();
        creditText = GetComponentInChildren<CreditText>();
    }

    public void Float(Credit credit)
    {
        this.creditText.SetCredit(credit);
        panel.Float();
    }
}
