/*
 * Sends this object's id to every OnEnter subscriber when an object tagged Champion enters its
 * trigger; with playOnce set it fires only on the first such entry and then deactivates itself.
 */
using System;
using UnityEngine;

namespace Field
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class Beacon : FieldObject
    {
        public static event Action<string> OnEnter;

        [SerializeField] string id;
        [SerializeField] bool playOnce = true;

        bool isPlayed;

        public void SetId(string id)
        {
            this.id = id;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if(collision.tag != "Champion")
                return;

            if(playOnce)
            {
                // isPlayed also stops a second entry handled before deactivation takes effect.
                if (isPlayed)
                    return;
                else
                    isPlayed = true;

                gameObject.SetActive(false);
            }

            OnEnter?.Invoke(id);
        }
    }
}
