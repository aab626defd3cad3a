/*
 * Plays the tier banner. The static Animate loads the cached object by key, then sets the tier
 * name, icon and colour from Stage.tier, activates the object and fires the Play trigger.
 */
using Doozy.Engine.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
	public class TierPassAnimation : MonoBehaviour
	{
		[SerializeField]
		Image tierImage;

		[SerializeField]
		Text tierText;

		[SerializeField]
		Animator animator;

		public static void Animate()
		{
			const string namae = "Field.Animation.TierPass";
			var obj = CacheObjectManager.LoadAsStatic<TierPassAnimation>(namae);
			obj._Animate();
		}

		private void _Animate()
		{
			Tier tier = Stage.tier;
			tierText.text = tier.ToString();
			tierImage.sprite = SpriteStorage.GetTierIcon(tier);
			gameObject.SetActive(true);
			animator.SetTrigger("Play");
			tierText.color = TierTable.GetColor(tier);
		}
	}
}
