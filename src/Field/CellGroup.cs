/*
 * A chunk of the field built from FieldObjectMark children. Initialize measures the width, turns
 * each mark into a FieldObject through Submit, and initializes the results. See activates the
 * group and each object and calls Visit on it; Leave calls Leave on each and hides the group.
 * Leave expects Initialize to have run first, while See also works without it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Field;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Field
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class CellGroup : MonoBehaviour
    {
        [SerializeField] private string m_id;

        private FieldObjectMark[] marks;
        private FieldObject[] fieldObjects;
        
        private Action OnVisible;

        public string id => m_id;

        public float width { get; private set; }

        [Button]
        private void InitId()
        {
            // For example, "Cell Group (A1)" or "Cell Group(A1)" gives "A1". A name that does not
            // match is logged and m_id is kept.
            var reg = new Regex(@"Cell Group\s?\((?<id>\w+)\)");
            if (!reg.IsMatch(name)) {
                Debug.Log("패턴에 부합하지 않음 " + name);
                return;
            }
            
            m_id = reg.Match(name).Groups["id"].Value;
        }

        [Button]
        public float GetWidth()
        {
            // Width is the largest local x among the marks. For example, marks at 0, 4.5 and 12
            // give 12. With no marks, Max throws.
            return GetComponentsInChildren<FieldObjectMark>().Max(m => m.transform.localPosition.x);
        }

        [Button]
        public void Initialize()
        {
            width = GetWidth();
            marks = GetComponentsInChildren<FieldObjectMark>();
            fieldObjects = marks.Select(m => m.Submit()).ToArray();
            
            foreach (var fieldObject in fieldObjects)
                fieldObject.Initialize();
        }

        /// <summary>
        /// Empty here; subclasses add behaviour on top.
        /// </summary>
        public virtual void Visit()
        {
        }

        [Button]
        public virtual void See()
        {
            gameObject.SetActive(true);
            
            if (fieldObjects == null)
                return;

            foreach (var fieldObject in fieldObjects)
            {
                fieldObject.gameObject.SetActive(true);
                fieldObject.Visit();
            }
        }

        public void Leave()
        {
            foreach (var fieldObject in fieldObjects)
            {
                fieldObject.Leave();
            }

            gameObject.SetActive(false);
        }
    }
}
