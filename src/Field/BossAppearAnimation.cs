/*
 * Shows the boss appearance banner. The static Animate fetches the cached instance by key, and
 * that instance writes the current jungle boss's name into its text and fires the Float trigger.
 */
using Doozy.Engine.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
    public class BossAppearAnimation : MonoBehaviour
    {
        /// <summary> ボス名のテキスト </summary>
        [SerializeField]
        Text text;

        /// <summary> Animator </summary>
        [SerializeField]
        Animator animator;

        public static void Animate()
        {
            const string namae = "Field.Animation.BossAppear";
            var instance = CacheObjectManager.GetAsStatic<BossAppearAnimation>(namae);
            instance._Animate();
        }

        private void _Animate()
        {
            // The static boss is read when Animate is called, so it has to be set before then.
            JungleMonster jungleMonster = JungleMonster.boss;
            text.text = jungleMonster.GetName();
            animator.SetTrigger("Float");
        }
    }
}
