/*
 * Marks a pickup or obstacle in the lanes with one of four types. When a collider tagged Player
 * enters its 2D trigger, it plays its chosen effect, deactivates itself and raises OnInteract for
 * the field to handle. Awake makes sure the pooling system is loaded.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiniGame {
    public class Object : MonoBehaviour {


        public enum Type {
            Monster,
            Wall,
            Gold,
            Gem,
        }

        [EnumToggleButtons]
        [SerializeField]
        private Type m_type;
        public Type type {
            get {
                return m_type;
            } 
        }

        [SerializeField]
        private AudioClip pickSound;

        [ValueDropdown("GetEffectNames")]
        [SerializeField]
        private string effectName;

        public event Action<Object> OnInteract;

        /// <summary>
        /// Supplies the Inspector dropdown for effectName from the effect table.
        /// </summary>
        private IEnumerable<string> GetEffectNames() {
            return EffectTable.GetEffectNames();
        }

        private void Awake() {
            AdvStaticComponent<PoolingSystem>.TryLoad();
        }

        void OnTriggerEnter2D(Collider2D collision) {
            if(collision.tag != "Player") {
                return;
            }

            EffectAnimator.Play(effectName, transform.position, Vector3.one * 3);

            this.gameObject.SetActive(false);
            OnInteract?.Invoke(this);
        }
    }
}
