using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(SpriteRenderer))]
public class SpriteRendererPng : MonoBehaviour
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
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        // The path is relative to StreamingAssets and joined with a forward slash.
        WWW www = new WWW(Application.streamingAssetsPath + "/" + path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(path + ": " + www.error);
            www.Dispose();
            yield break;
        }

        // The whole texture becomes the sprite; with pixelPerUnit 100, a 200-pixel-wide image
        // spans 2 world units.
        // Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.texture;
        www.Dispose();
        Rect rect = new Rect(0, 0, texture.width, texture.height);
        sr.sprite = Sprite.Create(texture, rect, pivot, pixelPerUnit);
        // The colour is set only once the sprite is in place.
        sr.color = color;
    }
}
