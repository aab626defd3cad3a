/*
 * When visited, this field object creates either a monster or a floating object at its own
 * position and announces it through an event. Initialize preloads the pool for the id, and Visit
 * does the spawning and keeps the result. GetSpanwed hands that result back only after a visit.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace Field {
    public class Spawner : FieldObject {
        public enum Type { None, Monster, FloatingObject }
        [SerializeField]
        private string id;
        [SerializeField]
        private Type type;
        public event Action<Monster> OnSpawnMonster;
        public event Action<FloatingObject> OnSpawnFloatingObject;

        private object spawned;
        private FloatingObject _spawnedObject;
        private bool isVisited;

        public void SetObject(Type type, string id) {
            this.type = type;
            this.id = id;
            name = $"Spanwer ({id})";
        }

        public Type GetSpawnType() => type;
        public string GetId() => id;

        public override void Initialize() {
            base.Initialize();
            if(type == Type.Monster) Monster.Load(id);
            if(type == Type.FloatingObject) {
                // For floating objects the id holds the name of a FloatingObject.Type value; it is
                // parsed here and again in Visit.
                FloatingObject.Load(id.ParseEnum<FloatingObject.Type>());
            }
        }

        public T GetSpanwed<T>() {
            if(!isVisited) throw new Exception("아직 Visit을 호출하지 않음");
            return (T)spawned;
        }

        public T Visit<T>() {
            Visit();
            // T must match the spawned kind, Monster or FloatingObject, or the cast throws.
            return (T)spawned;
        }

        public override void Visit() {
            isVisited = true;
            if(type == Type.Monster) {
                var generated = Monster.Generate(id);
                generated.transform.position = transform.position;
                spawned = generated;
                OnSpawnMonster?.Invoke(generated);
            }
            if(type == Type.FloatingObject) {
                // Only one floating object per spawner stays active: revisiting deactivates the
                // previous one. Monsters spawned earlier are left alone.
                if(_spawnedObject != null) _spawnedObject.gameObject.SetActive(false);
                var generated = FloatingObject.Generate(id.ParseEnum<FloatingObject.Type>());
                _spawnedObject = generated;
                generated.transform.position = transform.position;
                spawned = generated;
                OnSpawnFloatingObject?.Invoke(generated);
            }
        }

        protected override void SetSkin(Skin skin) {
            base.SetSkin(skin);
            if(string.IsNullOrEmpty(id)) return;
            name = $"{type} Spawner({id})";
        }
    }
}
