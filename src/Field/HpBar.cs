/*
 * Shows a character's HP as text, as a slider value and as a fill colour blended between minColor
 * and maxColor by the HP ratio. SetHp(Character) draws the values at once and subscribes to later
 * HP changes. Each change tweens the shown hp toward the new target through GetHp and _SetHp over
 * animatingTime, ignoring time scale.
 */
using DG.Tweening;
using Doozy.Engine.Extensions;
using Doozy.Engine.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
	public class HpBar : MonoBehaviour
	{
		[SerializeField]
		Text hpText;

		[SerializeField]
		Slider hpBar;
	
		[SerializeField]
		Image hpBarImage;

		[SerializeField]
		Color maxColor = Color.green;

		[SerializeField]
		Color minColor = Color.red;

		[SerializeField]
		float animatingTime = 0.3f;
	
		int hp, dstHp, maxHp;

		Tween animating;
		
		void Reset()
		{
			hpText = GetComponentInChildren<Text>();
			hpBar = GetComponentInChildren<Slider>();
			hpBarImage = transform.Find("Fill Area")?.GetChild(0).GetComponent<Image>();
		}

		public void SetHp(Character character)
		{
			Initialize((int)character.hp, (int)character.maxHp);
			character.hp.AddUpdateEvent(SetHp);
		}

		public void Initialize(int hp, int maxHp)
		{
			this.hp = hp;
			this.maxHp = maxHp;

			hpBar.maxValue = maxHp;
			_SetHp(hp);
		}

		public void SetHp(int hp)
		{
			dstHp = hp;
			
			// Killing the running tween means only one tween writes hp at a time, and the new
			// tween starts from the value shown now.
			animating?.Kill();
			
			animating = DOTween.To(GetHp, _SetHp, hp, animatingTime).SetUpdate(true);
		}

		public void SetMaxHp(int maxHp)
		{
			this.maxHp = maxHp;
			hpBar.maxValue = maxHp;
			SetHp(dstHp);
		}

		int GetHp()
		{
			return hp;
		}

		void _SetHp(int hp)
		{
			this.hp = hp;

			// テキスト変更
			hpText.text = $"{hp} / {maxHp}";

			// bar
			hpBarImage.color = Extension_Color.HSBLerp(minColor, maxColor, hp / (float)maxHp);
			hpBar.value = hp;
		}
	}
}
