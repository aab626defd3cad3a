/*
 * On wake, reads the current tier's stage pattern and takes its boss id or its jungle id,
 * depending on the serialized type. It generates that jungle monster and places it at this
 * object's position as a child. It then hides this object's placeholder sprite, so only the
 * spawned monster is seen.
 */
using UnityEngine;

namespace Field {
    public class BossSpanwer : MonoBehaviour {
        [Sirenix.OdinInspector.EnumToggleButtons]
        public enum Type {
            Jungle,
            Boss
        }

        [SerializeField]
        private SpriteRenderer sr;

        [SerializeField]
        private Type type;

        private JungleMonster boss;

        private void Awake() {
            var tier = StageManager.tier;
            var id = "";
            if (type == Type.Boss) {
                id = StageTable.GetTierStagePattern(tier).bossId;
            } else if (type == Type.Jungle) {
                id = StageTable.GetTierStagePattern(tier).jungleId;
            } else throw new System.Exception();

            boss = JungleMonster.Generate(id);

            boss.transform.position = transform.position;
            boss.transform.SetParent(transform);
            sr.enabled = false;
        }
    }
}
