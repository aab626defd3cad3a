/*
 * A field tile whose sprite comes from the skin by front/back type and id. OnValidate names the
 * object as "Cell (type, id)" so tiles are easy to find in the hierarchy.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Field
{
    public class Cell : FieldObject
    {
        [EnumToggleButtons]
        public enum Type
        {
            Front,
            Back
        }

        [SerializeField] private string id;
        [SerializeField] private Type type;

        [SerializeField] private SpriteRenderer sr;

        [Button]
        protected override void SetSkin(Skin skin)
        {
            // The base handling runs before this cell's own sprite lookup.
            base.SetSkin(skin);
            sr.sprite = skin.GetCellSprite(type, id);
        }

        private void OnValidate()
        {
            name = string.Format("Cell ({0}, {1})", type, id);
        }

        private void Reset()
        {
            sr = GetComponent<SpriteRenderer>();
        }
    }
}
