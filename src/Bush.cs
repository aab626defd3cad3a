/*
 * Swings a bush sprite away from whatever touches it and lets it settle back, after choosing a
 * random bush sprite on wake.
 */
using UnityEngine;
using DG.Tweening;

public class Bush : MonoBehaviour
{
    [SerializeField] float movingSpeed;
    [SerializeField] float minAngle;
    [SerializeField] float maxAngle;
    [Range(0, 1)][SerializeField] float bound;

    float xAngle;

    void Awake()
    {
        xAngle = transform.localRotation.eulerAngles.x;
        GetComponent<SpriteRenderer>().sprite=SpriteStorage.GetRandomBush();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (moving != null && moving.IsPlaying())
            return;

        // This is negative when the bush is left of the collider, which flips the tilt; a touch
        // while the sway is still playing is ignored.
        float pivot = (transform.position - collision.transform.position).x;
        float angle = UnityEngine.Random.Range(minAngle, maxAngle);
        if (pivot < 0)
            angle = -angle;

        // movingSpeed is used as a duration: with angle 20, bound 0.5 and movingSpeed 0.2, the
        // bush tilts to 20 in 0.2 s, swings to -10 in 0.3 s and returns to 0 in 0.1 s, keeping its
        // starting x angle.
        moving = DOTween.Sequence();
        moving.Append(transform.DORotate(new Vector3(xAngle, angle), movingSpeed, RotateMode.Fast));
        moving.Append(transform.DORotate(new Vector3(xAngle, angle * -bound), movingSpeed * (1 + bound), RotateMode.Fast));
        moving.Append(transform.DORotate(new Vector3(xAngle, 0), (1 - bound) * movingSpeed, RotateMode.Fast));
    }

    DG.Tweening.Sequence moving;
}
