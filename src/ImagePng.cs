using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Image))]
public class ImagePng : MonoBehaviour
{
    [SerializeField, FilePath(ParentFolder = "Assets/StreamingAssets")]
    private string path;
    [SerializeField]
    private Color color = Color.white;
    [SerializeField]
    private Vector2 pivot = Vector2.one * 0.5f;
    [SerializeField]
    private float pixelPerUnit = 100;

    private void Awake()
    {
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        Image image = GetComponent<Image>();
        // The path is relative to StreamingAssets and joined with a forward slash.
        WWW www = new WWW(Application.streamingAssetsPath + "/" + path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(path + ": " + www.error);
            www.Dispose();
            yield break;
        }

        // The sprite covers the whole texture, and the pivot is normalized, so 0.5, 0.5 is its
        // centre.
        // Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.texture;
        www.Dispose();
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        image.sprite = Sprite.Create(texture, rect, pivot, pixelPerUnit);
        // The colour is applied only after loading finishes.
        image.color = color;
    }
}
