/*
 * Registers SetSkin with Skin on Awake and removes it on destroy. Each skin update puts the
 * background sprite for id on every listed renderer; a null skin is ignored.
 */
using UnityEngine;

namespace Field
{
    public class BackgroundSkin : MonoBehaviour
    {
        [SerializeField] private string id;
        [SerializeField] private SpriteRenderer[] srs;

        private void Awake()
        {
            Skin.AddEvent(SetSkin);
        }

        private void OnDestroy()
        {
            Skin.RemoveEvent(SetSkin);
        }

        private void Reset()
        {
            // Collects every SpriteRenderer on this object and its children.
            srs = GetComponentsInChildren<SpriteRenderer>();
        }

        private void SetSkin(Skin skin)
        {
            if (skin == null)
                return;

            foreach (var sr in srs)
                sr.sprite = skin.GetBackground(id);
        }
    }
}
