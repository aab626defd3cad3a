/*
 * Displays one damage number at a point, rises, then switches itself off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageTextInstance : MonoBehaviour
{
    [SerializeField] Text text;
    [SerializeField] Text background;
    [SerializeField] float movingDistance = 0.5f;

    public void Float(int damage, Vector3 position, Color color)
    {
        transform.position = position;

        // The background gets the same digits but keeps its own color; only the front text is
        // tinted.
        text.text = background.text = damage.ToString();
        text.color = color;
        // movingDistance serves as both the distance and the seconds, so the default rises 0.5
        // units over 0.5 seconds.
        var tween = transform.DOMoveY(transform.position.y + movingDistance, movingDistance);
        tween.OnComplete(Disable);
    }
    void Disable()
    {
        gameObject.SetActive(false);
    }
}
