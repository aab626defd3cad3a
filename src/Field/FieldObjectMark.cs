/*
 * A placed marker shows a preview sprite for a field element and, when submitted, turns into the
 * real field object. Mark, or the inspector, sets a type and id; UpdateSkin then picks the sprite
 * and sorting from the skin or from sprite storage. Submit hides the marker sprite and
 * instantiates the matching prefab from FieldObjectTable as a child. It then passes the id on,
 * stores the result in submitted and raises OnSubmit.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Field {
    [RequireComponent(typeof(SpriteRenderer))]
    public class FieldObjectMark : SerializedMonoBehaviour {
        public enum Type { None, Cell_Front, Cell_Back, Monster, FloatingObject, Decorator, Beacon, Wall }

        /// <summary>
        /// Raised at the end of Submit with the new instance, which lets AddCharacterSpawnEvent
        /// reach spawners that do not exist yet.
        /// </summary>
        public event Action<FieldObject> OnSubmit;

        private SpriteRenderer _sr;
        private SpriteRenderer sr => _sr == null ? _sr = GetComponent<SpriteRenderer>() : _sr;

        public FieldObject submitted { get; private set; }

        [SerializeField, OnValueChanged("UpdateSkin")]
        private Type type;

        [FormerlySerializedAs("mark"), SerializeField, OnValueChanged("UpdateSkin")]
        private string id;

        private Skin skin;

        /// <summary>
        /// Used as the marker's object name, e.g. type Monster with id "slime" gives
        /// "Monster_slime".
        /// </summary>
        private string mark => $"{type}_{id}";

        //----------함수----------

        public Type GetMarkType() => type;
        public string GetId() => id;

        public void Mark(Type type, string id) {
            this.type = type;
            this.id = id;
            // Re-enables the sprite, which Submit turns off, so a submitted mark can be shown
            // again.
            sr.enabled = true;
            UpdateSkin();
        }

        private void SetSkin(Skin skin) {
            this.skin = skin;
            UpdateSkin();
        }

        /// <summary>
        /// Only Monster marks are affected. The handler is wired through OnSubmit for later
        /// submissions and, if a spawner was already submitted, straight onto it, so act is
        /// attached whether this runs before or after Submit. Each later Submit attaches it to the
        /// new spawner as well.
        /// </summary>
        public void AddCharacterSpawnEvent(Action<Character> act) {
            if(type != Type.Monster) return;

            OnSubmit += delegate(FieldObject submitted) {
                (submitted as Spawner).OnSpawnMonster += act;
            };

            if(submitted != null) (submitted as Spawner).OnSpawnMonster += act;
        }

        private void UpdateSkin() {
            // Beacon is the only type drawn without an id; any other type with an empty id keeps
            // its current sprite and name.
            if(string.IsNullOrEmpty(id) && type != Type.Beacon) return;

            // A skin given through SetSkin wins; otherwise the table's default skin is used and
            // kept.
            skin = skin ?? FieldObjectTable.GetDefaultSkin();
            var sprite = default(Sprite);
            sr.flipX = false;
            switch(type) {
                case Type.Cell_Back:
                    sr.sortingLayerName = "Platform Set";
                    sr.sortingOrder = -1;
                    sprite = skin.GetCellSprite(Cell.Type.Back, id);
                    break;
                case Type.Cell_Front:
                    sr.sortingLayerName = "Platform Set";
                    sr.sortingOrder = 0;
                    sprite = skin.GetCellSprite(Cell.Type.Front, id);
                    break;

                case Type.Monster:
                    sr.sortingLayerName = "Character";
                    sr.flipX = true;
                    sprite = SpriteStorage.GetMonster(id);
                    transform.localScale = Vector3.one * SpriteStorage.GetLargeMonsterSize(id);
                    break;

                case Type.FloatingObject:
                    sr.sortingLayerName = "Character";
                    // Later x draws on top, e.g. x=1.2, y=0.5 gives 1200+50 = 1250; the cast
                    // truncates toward zero.
                    sr.sortingOrder = (int) (transform.position.x * 1000 + transform.position.y * 100);
                    sprite = SpriteStorage.GetFloatingObject(id);
                    break;

                case Type.Decorator:
                    sr.sortingLayerName = "Platform Set";
                    sr.sortingOrder = -100;
                    // One sprite is picked at random from the decorator's set on every refresh, so
                    // the preview can change between updates.
                    sprite = skin.GetDecorator(id).Random();
                    break;

                case Type.Beacon:
                    sr.sortingLayerName = "Character";
                    sprite = SpriteStorage.GetBeacon();
                    break;

                case Type.Wall:
                    // Wall sets neither sorting layer nor order, so it keeps the ones left by the
                    // previous type.
                    sprite = SpriteStorage.GetWall();
                    break;
            }

            name = mark;
            sr.sprite = sprite;
        }

        public T Submit<T>() where T : FieldObject => (T) Submit();

        [Button]
        public FieldObject Submit() {
            sr.enabled = false;
            var obj = default(FieldObject);
            switch(type) {
                case Type.Cell_Front:
                case Type.Cell_Back:
                    obj = FieldObjectTable.GetCell(type, id);
                    break;
                case Type.Monster:
                case Type.FloatingObject:
                    obj = FieldObjectTable.GetSpawner();
                    break;
                case Type.Decorator:
                    // Only the id "bush" gets the Bush prefab; every other decorator id shares the
                    // generic Decorator prefab and gets its id below.
                    if(id == "bush") obj = FieldObjectTable.GetBush();
                    else obj = FieldObjectTable.GetDecorator();
                    break;
                case Type.Beacon:
                    obj = FieldObjectTable.GetBeacon();
                    break;
                case Type.Wall:
                    obj = FieldObjectTable.GetWall();
                    break;
            }

            // Parented under the marker and zeroed so the object sits exactly where the mark was
            // placed.
            var submit = Instantiate(obj, transform);
            submit.transform.localPosition = Vector3.zero;

            switch(type) {
                case Type.Monster:
                    (submit as Spawner).SetObject(Spawner.Type.Monster, id);
                    break;
                case Type.FloatingObject:
                    (submit as Spawner).SetObject(Spawner.Type.FloatingObject, id);
                    break;
                case Type.Decorator:
                    (submit as Decorator).SetId(id);
                    break;
                case Type.Beacon:
                    (submit as Beacon).SetId(id);
                    break;
            }

            this.submitted = submit;
            OnSubmit?.Invoke(submit);
            return submit;
        }
    }
}
