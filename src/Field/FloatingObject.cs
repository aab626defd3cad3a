/*
 * A pooled coin, gem or potion pickup applies its effect to a champion who touches it. It
 * deactivates on pickup or after staying off-screen too long. Load registers the prefab with the
 * pool, and Generate takes an instance from it.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Field {
    public class FloatingObject : SerializedMonoBehaviour {
        public enum Type {  None, Coin, Gem, Potion }
        [SerializeField]
        private Type type;
        [SerializeField, ShowIf("type", Type.Potion)]
        private float value;
        private SpriteRenderer _sr;
        public event Action OnAcquired;

        /// <summary>
        /// Seconds an object may stay off-screen before Update deactivates it.
        /// </summary>
        private float invisibleLimit = 5;

        private bool isVisible;
        private float invisibleTime;

        [SerializeField]
        private AudioClip sound;

        public static FloatingObject Load(Type type) {
            var prefab = FieldObjectTable.GetFloatingObject(type);
            var size = 10;
            // Coins get a pool of 50 instead of 10.
            if (type == Type.Coin) size = 50;
            Pooling.TryAddPrefab(prefab, size);
            return prefab;
        }

        public static FloatingObject Generate(Type type) => Pooling.GetPooledObject<FloatingObject>(Load(type));

        private SpriteRenderer sr => _sr == null ? _sr = GetComponentInChildren<SpriteRenderer>() : _sr;

        private void OnBecameVisible() => isVisible = true;
        private void OnBecameInvisible() {
            isVisible = false;
            invisibleTime = Time.time;
        }

        private void Update() {
            // E.g. leaving view at t=12 deactivates on the first frame after t=17; coming back
            // into view stops the check.
            if(!isVisible && invisibleTime + invisibleLimit < Time.time) {
                gameObject.SetActive(false);
            }
        }

        private void OnEnable() {
            // Reused instances start as visible, so an old invisibleTime cannot deactivate them at
            // once.
            isVisible = true;
            sr.sortingOrder = (int) (transform.position.x * 10000 + transform.position.y * 100);
        }

        protected virtual void Active(Champion champion) {
            if(type == Type.Coin) champion.AcquireCoin();
            if(type == Type.Gem) champion.AcquireGem();
            // value is a fraction of max HP: 0.25 with maxHp 200 heals 50, truncated.
            if(type == Type.Potion) champion.Heal((int) (champion.maxHp * value));
        }

        public void Acquired() {
            OnAcquired?.Invoke();
            EffectAnimator.Play("get", transform.position);
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collision) {
            if(collision.tag != "Champion") return;
            var champion = collision.GetComponentInParent<Champion>();
            if(sound != null) AudioManager.PlaySound(sound);
            Active(champion);
            Acquired();
        }
    }
}
