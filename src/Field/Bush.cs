/*
 * Sways the bush when something enters its trigger. A DOTween sequence swings it about y away from
 * the intruder, overshoots back by the bound fraction, then settles at 0. For example, angle 12,
 * bound 0.2 and speed 0.3 give 12° in 0.3 s, -2.4° in 0.36 s, then 0° in 0.94 s.
 */
using DG.Tweening;
using UnityEngine;

namespace Field
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Bush : Decorator
    {
        [SerializeField] private float movingSpeed = 0.3f;
        [SerializeField] private float minAngle = 10f;
        [SerializeField] private float maxAngle = 15f;
        [SerializeField] [Range(0, 1)] private float bound = 0.2f;

        private float xAngle;
        private Sequence moving;

        protected override void Awake()
        {
            base.Awake();
            // The starting x tilt is kept so every step of the sway preserves it.
            xAngle = transform.localRotation.eulerAngles.x;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            // Entries during a sway are ignored, so sways never stack.
            if (moving != null && moving.IsPlaying())
                return;

            var dist = transform.position - collision.transform.position;
            float offsetX;
            offsetX = dist.x;

            var rotationAngle = Random.Range(minAngle, maxAngle);
            // A negative offset means the other object is to the right, so the bush swings the
            // other way.
            if (offsetX < 0)
                rotationAngle = -rotationAngle;

            moving = DOTween.Sequence();

            moving.Append(transform.DORotate(new Vector3(xAngle, rotationAngle), movingSpeed));
            moving.Append(transform.DORotate(new Vector3(xAngle, rotationAngle * -bound),
                movingSpeed * (1 + bound)));
            moving.Append(transform.DORotate(new Vector3(xAngle, 0), 1 - (bound * movingSpeed)));
        }
    }
}
