/*
 * Sets the text to a random translated hint with keys help_1 to help_5; Random.Range excludes its
 * upper bound, hence helperCount + 1.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class LoadingHelper : MonoBehaviour
{
    [SerializeField] private Text text;

    const int helperCount = 5;
    
    private void Reset()
    {
        this.text = GetComponent<Text>();
        Awake();
    }

    [Button]
    public void Awake()
    {
        text.text = Translator.GetText("help_" + Random.Range(1, helperCount + 1)); 
    }
}
