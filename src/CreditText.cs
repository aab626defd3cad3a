/*
 * Shows a Credit's amount and, when an image is assigned, that credit type's sprite. It stays
 * current by hooking UpdateUI to the credit's OnUpdate. SetCredit moves the hook from the old
 * credit to the new one; disable and destroy remove it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditText : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Text text;

    private Credit credit;

    public void SetCredit(Credit credit)
    {
        // Unhooking the previous credit first keeps its later changes from redrawing this text.
        if (this.credit != null)
            this.credit.OnUpdate -= UpdateUI;

        this.credit = credit;

        UpdateUI();

        credit.OnUpdate += UpdateUI;
    }

    private void OnEnable()
    {
        if (credit == null)
            return;

        credit.OnUpdate += UpdateUI;
    }

    private void OnDisable()
    {
        if (credit == null)
            return;

        credit.OnUpdate -= UpdateUI;
    }

    private void OnDestroy()
    {
        if (credit != null)
            credit.OnUpdate -= UpdateUI;
    }

    private void UpdateUI()
    {
        if (image != null)
            image.sprite = SpriteStorage.GetCredit(credit.type);

        text.text = credit.value + "";
    }

    private void Reset()
    {
        text = GetComponentInChildren<Text>();
    }
}
