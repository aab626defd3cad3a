/*
 * Shows a dialog script one speech at a time, typing each text letter by letter with a portrait
 * and translated speaker name. Float resets the panel and starts the Playing coroutine; Next
 * drives it through the shared next flag, first finishing the current line and then moving to the
 * following one; Skip stops it. Either way SpeechEnd hides the dialog and runs the end callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeechDialog : AdvStaticComponent<SpeechDialog>
{
    [SerializeField]
    private Image left;

    [SerializeField]
    private Image right;

    [SerializeField]
    private GameObject speechPanel;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text speechText;

    [SerializeField]
    private Button skipButton;

    [SerializeField]
    private Image touchArea;

    /// <summary>
    /// Seconds between typed characters, measured in real time so a zero time scale does not stall
    /// typing.
    /// </summary>
    [SerializeField]
    private float textInterval = 0.07f;

    #region Data
    private SpeechScript script;
    private IEnumerator playing;
    private Action OnEnd;
    private Dictionary<string, SpeechScript.Position> positions { get { return script.positions; } }
    private Speech[] speechs { get { return script.speechs; } }

    private bool next;
    #endregion

    public static void FloatScript(string scriptId, Action OnEnd = null, bool skipable = false)
    {
        var speechScript = SpeechTable.GetSpeechScript(scriptId);
        instance.Float(speechScript, OnEnd, skipable);
    }

    public void Float(SpeechScript script, Action OnEnd = null, bool skipable = false)
    {
        // Activated first because Unity cannot start a coroutine on an inactive object;
        // StopAllCoroutines drops any script still playing.
        gameObject.SetActive(true);
        StopAllCoroutines();

        this.script = script;
        this.OnEnd = OnEnd;
        skipButton.gameObject.SetActive(skipable);
        touchArea.raycastTarget = true;
        speechPanel.gameObject.SetActive(true);

        // Kept so Skip can stop this exact coroutine.
        playing = Playing();
        StartCoroutine(playing);
    }

    private IEnumerator Playing()
    {
        for (int i = 0; i < speechs.Length; i++)
        {
            var speech = speechs[i];
            // The speaker name is the part of the id before the first underscore, e.g.
            // "hero_smile" gives "hero", translated unless empty.
            var name = speech.id.Split('_')[0];
            nameText.text = name == string.Empty ? string.Empty : Translator.GetText(name);
            right.gameObject.SetActive(false);
            left.gameObject.SetActive(false);

            // Portraits always go to the left image; the right one stays hidden.
            var image = left;

            if (speech.id != string.Empty)
            {
                left.gameObject.SetActive(true);
                image.sprite = SpriteStorage.GetSpeechSprite(speech.id);
            }

            speechText.text = string.Empty;
            for (int j = 0; j < speech.text.Length; j++)
            {
                // A Next press while typing shows the full line at once and is consumed, so a
                // second press is needed to advance.
                if (next)
                {
                    speechText.text = speech.text;
                    next = false;
                    break;
                }
                yield return new WaitForSecondsRealtime(textInterval);
                speechText.text += speech.text[j];
            }

            // Waits for Next once the line is fully shown.
            while (!next)
                yield return new WaitForEndOfFrame();

            AudioManager.PlaySound("ui_dialog_4");
            next = false;
        }
        yield return new WaitForSecondsRealtime(0.3f);
        SpeechEnd();
    }

    public void Next()
    {
        next = true;
    }

    public void Skip()
    {
        StopCoroutine(playing);
        SpeechEnd();
    }

    public void SpeechEnd()
    {
        // The callback is cleared and runs after the panel hides, so each Float calls it at most
        // once and it may float the next script.
        var end = OnEnd;
        speechPanel.gameObject.SetActive(false);
        touchArea.raycastTarget = false;
        OnEnd = null;
        // Deactivating also stops this object's coroutines.
        gameObject.SetActive(false);
        if (end != null) end();
    }
}
