/*
 * A debug helper: inspector buttons A and B log fixed text, and OnGUI draws three 100 by 100
 * buttons. These call CloudFileManager's authentication, load and save, and float each callback
 * result in a MessageUI message.
 */
using System;
using Sirenix.Serialization;
using UnityEngine;
using Random = System.Random;

public class Tester : MonoBehaviour
{
    [Sirenix.OdinInspector.Button]
    public void A()
    {
        Debug.Log(System.TimeSpan.FromMilliseconds(66032));
    }

    [Sirenix.OdinInspector.Button]
    public void B()
    {
        Debug.Log(@"A - ");
    }

    private void OnGUI()
    {
        // The labels read authenticate, load and save; each callback shows its label with the
        // result.
        if (GUILayout.Button("인증",GUILayout.Width(100) ,GUILayout.Height(100)))
        {
            CloudFileManager.Auth(result =>
            {
                MessageUI.Float($"인증 : {result}");
            });
        }
        if (GUILayout.Button("로드",GUILayout.Width(100) ,GUILayout.Height(100)))
        {
            CloudFileManager.LoadGame(result =>
            {
                MessageUI.Float($"로드 : {result}");
            });
        }
        if (GUILayout.Button("세이브",GUILayout.Width(100) ,GUILayout.Height(100)))
        {
            CloudFileManager.SaveGame(result =>
            {
                MessageUI.Float($"세이브 : {result}");
            });
        }
    }
}
