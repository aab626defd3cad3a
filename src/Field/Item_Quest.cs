/*
 * Spawns a collectible quest item from an object pool, shows the sprite for a given id and
 * launches it upward; picking it up runs a callback supplied by the caller. Generate takes a
 * pooled instance, places and activates it, then calls Drop, which stores the callback, sets the
 * sprite and starts Flying. The collider stays off while the item rises and comes back on once it
 * starts falling, and any collision sets the animator's Ground flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Field
{
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(Animator))]
    public class Item_Quest : Item
    {
        private Action OnPicked;

        private Rigidbody2D rb;
        private Collider2D cd;
        private Animator animator;

        public static Item_Quest Load()
        {
            var prefab = Resources.Load<Item_Quest>("prefab_item_quest");
            GameObjectPoolingSystem.TryAddPrefab(prefab, 5);
            return prefab;
        }
        public static Item_Quest Generate(string id, Vector3 position, Action OnPicked)
        {
            var item = GameObjectPoolingSystem.GetPooledObject(Load());
            item.transform.position = position;
            item.gameObject.SetActive(true);
            item.Drop(id, OnPicked);
            return item;
        }
        private void Awake()
        {
            rb = GetComponent<Rigidbody2D>();
            cd = GetComponent<Collider2D>();
            animator = GetComponent<Animator>();
        }
        private void OnEnable()
        {
            // Pooled instances keep their last velocity, so zeroing it on activation lets the
            // launch in Flying start from rest.
            rb.velocity = Vector3.zero;
        }

        [Sirenix.OdinInspector.Button]
        public void Drop(string id, Action OnPicked)
        {
            this.OnPicked = OnPicked;
            GetComponentInChildren<SpriteRenderer>().sprite = SpriteStorage.GetQuestItem(id);
            StartCoroutine(Flying());
        }
        private IEnumerator Flying()
        {
            animator.SetBool("Ground", false);
            rb.AddForce(Vector3.up * 600);
            cd.enabled = false;
            // Waits for the peak of the arc, so the item cannot be touched while it rises.
            yield return new WaitUntil(() => rb.velocity.y < 0);
            cd.enabled = true;
        }
        protected override void Active(Champion champion)
        {
            if (OnPicked == null)
                return;

            OnPicked();
        }


        private void OnCollisionEnter2D(Collision2D collision)
        {
            animator.SetBool("Ground", true);
        }
    }
}
