using Sirenix.OdinInspector;
using UnityEngine;

namespace Field
{
    /// <summary>
    /// 모든 필드 오브젝트가 상속할 기반 클래스
    /// </summary>
    public class FieldObject : SerializedMonoBehaviour
    {
        // 등록된 스킨
        protected Skin skin;

        // 스킨 등록
        protected virtual void SetSkin(Skin skin)
        {
            this.skin = skin;
            UpdateSkin();
        }

        // 스킨 변경
        protected virtual void UpdateSkin()
        {
        }

        /// <summary>
        /// Registers for skin changes; subclasses overriding Awake or OnDestroy must call base or
        /// the subscription leaks or is never made.
        /// </summary>
        protected virtual void Awake()
        {
            Skin.AddEvent(SetSkin);
        }

        protected virtual void OnDestroy()
        {
            Skin.RemoveEvent(SetSkin);
        }

        // FieldObject 초기화.
        [Button]
        public virtual void Initialize()
        {
        }

        // 플레이어가 FieldObject를 획득했을 때의 처리.
        [Button]
        public virtual void Visit()
        {
        }

        // 플레이어가 FieldObject로부터 벗어났을 때의 처리.
        public virtual void Leave()
        {
        }
    }
}
