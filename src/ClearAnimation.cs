/*
 * Fetches the cached clear animation object by its key and fires its Float animator trigger; no
 * state is kept between calls.
 */
using Doozy.Engine.UI;
using Sirenix.OdinInspector;
using UnityEngine;

public class ClearAnimation : MonoBehaviour
{
    /// <summary> Animator </summary>
    [SerializeField]
    Animator animator;

    public static void Float()
    {
        const string namae = "Field.Animation.Clear";
        var panel = CacheObjectManager.GetAsStatic<ClearAnimation>(namae);
        panel.animator.SetTrigger("Float");
    }
}
