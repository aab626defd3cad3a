/*
 * Wraps a Slider so that every change to the value or maximum also rewrites the label.
 * progressForm gets the value as {0} and the maximum as {1}.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.Serialization;

[RequireComponent(typeof(Slider))]
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Text progressText;
    [SerializeField]
    private Slider slider;

    [SerializeField]
    private string progressForm = "{0}%";

    public float maxValue
    {
        get { return slider.maxValue; }
        set { SetMaxValue(value); }
    }
    public float value
    {
        get { return slider.value; }
        set { SetValue(value); }
    }

    private void Reset()
    {
        slider = GetComponent<Slider>();
        progressText = GetComponentInChildren<Text>();
    }

    public void SetValue(float value)
    {
        slider.value = value;
        // The label reads slider.value after the assignment, so it shows what the Slider clamped
        // to its range. For example, 150 with a max of 100 shows "100%".
        progressText.text = string.Format(progressForm, slider.value, slider.maxValue);
    }

    public void SetMaxValue(float maxValue)
    {
        slider.maxValue = maxValue;
        progressText.text = string.Format(progressForm, slider.value, slider.maxValue);
    }
}
