/*
 * Decoration whose sprite is a random pick from the current skin's entries for its id, picked
 * again whenever the id or the skin changes.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Field
{
    [RequireComponent(typeof(Decorator))]
    public class Decorator : FieldObject
    {
        [SerializeField]
        private string id;

        private SpriteRenderer sr;

        public void SetId(string id)
        {
            this.id = id;
            UpdateSkin();
        }

        protected override void UpdateSkin()
        {
            GetComponent<SpriteRenderer>().sprite = skin.GetDecorator(id).Random();
        }
    }
}
