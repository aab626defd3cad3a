/*
 * Result panel for a cleared tier stage. The static Float fetches the cached panel and calls
 * _Float. _Float starts a DOTween sequence that counts the elapsed time up and, for a new record,
 * pops in a label. It then writes the clear message, sets the current and next tier icons, and
 * picks quest hints from the first matching main quest of the current champion. The Retry, Next
 * and Exit buttons forward to the stage manager, and Next casts it to TierStageManager.
 */
using System;
using System.Linq;
using DG.Tweening;
using Doozy.Engine.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Field
{
	public class StageSelectPanel : SerializedMonoBehaviour
	{
		[SerializeField]
		Text clearText;

		[SerializeField]
		Image currentTierImage;
		
		[SerializeField]
		Image nextTierImage;
		
		[SerializeField]
		GameObject currentQuestPanel;

		[SerializeField]
		GameObject nextQuestPanel;

		/// <summary> 動的に設定する教本 </summary>
		[SerializeField]
		Text[] questTexts;

		[SerializeField]
		GameObject retryQuestPanel;

		[SerializeField]
		Animator animator;
		
		[Header("Button")]
		[SerializeField]
		Button retryButton;

		[SerializeField]
		Button nextButton;

		[SerializeField]
		Button exitButton;

		[Header("Animating")]
		[SerializeField]
		float etDelay = 0.5f;

		[SerializeField]
		float etAnimatingTime = 0.5f;

		[SerializeField]
		Text elapsedTimeText;

		[SerializeField]
		float etFadingTime = 0.3f;

		[SerializeField]
		float nrDelay = 0.3f;

		[SerializeField]
		float nrlargeScale = 1.5f;

		[SerializeField]
		float nrAnimatingTime = 0.1f;

		[SerializeField]
		Text newRecordText;

		[Button]
		void Animating(float elapsedTime, bool isNewRecord)
		{
			// time is the count-up's running value and starts at 0. Both labels start invisible
			// and the record label starts enlarged, so the sequence can fade them in and shrink it
			// back to scale 1.
			float time = 0f;

			// 書く前に
			elapsedTimeText.Fade(0);
			elapsedTimeText.text = "00:00";
			newRecordText.Fade(0);
			newRecordText.transform.localScale = Vector3.one * nrlargeScale;

			// Logs the color and the flag.
			Debug.Log(newRecordText.color, isNewRecord);

			var sequence = DOTween.Sequence();

			// ET
			sequence.AppendInterval(etDelay);
			// The count-up tweens the local time from 0 to elapsedTime over etAnimatingTime and
			// rewrites the text at each step through ToStringMS.
			sequence.Append(DOTween.To(() => time, (float t) => {
				time = t;
				elapsedTimeText.text = TimeSpan.FromSeconds(time).ToStringMS();
			}, elapsedTime, etAnimatingTime));
			// Join runs this fade alongside the count-up instead of after it.
			sequence.Join(elapsedTimeText.DOFade(1, etFadingTime));

			if(isNewRecord)
			{
				// NEW RECORD
				sequence.AppendInterval(nrDelay);
				// Only a new record adds the pop-in, which starts after nrDelay, with the shrink
				// and the fade running together.
				sequence.Append(newRecordText.transform.DOScale(1f, nrAnimatingTime));
				sequence.Join(newRecordText.DOFade(1, nrAnimatingTime));
			}
		}

		private void Awake()
		{
			retryButton.onClick.AddListener(Retry);
			nextButton.onClick.AddListener(Next);
			exitButton.onClick.AddListener(Exit);
		}

		public void Retry()
		{
			StageManager.instance.Retry();
		}

		public void Next()
		{
			var stageManager = StageManager.instance as TierStageManager;
			stageManager.NextStage();
		}

		public void Exit()
		{
			StageManager.instance.Exit();
		}

		public static void Float(float elapsedTime, bool isNewRecord)
		{
			const string namae = "Field.UI.StageSelectPanel";
			var panel = CacheObjectManager.GetAsStatic<StageSelectPanel>(namae);
			panel._Float(elapsedTime, isNewRecord);
			Debug.Log(StageManager.instance.name);
		}

		public void _Float(float elapsedTime, bool isNewRecord)
		{
			Tier tier = StageManager.tier;

			// アニメーション
			Animating(elapsedTime, isNewRecord);

			// 自分のチャンピオンが習得する教本、かつ階級達成に関する教本のリスト
			var quests =
				AdvStaticComponent<Player>.instance.quest.mainQuests
				.Where(q => q.championId == StageManager.championId)
				.Where(q => q is Quest_TierClear || q is Quest_Kill || q is Quest_TimeLimit || q is Quest_HitLimit || q is Quest_Item);

			// 最初のクエスト
			Quest first = quests.FirstOrDefault();

			// Clear
			if(tier == Tier.Bronze)	// 最初のクリア
			{
				clearText.text = Translator.GetText("can_select_tier");
			}
			else
			{
				// Other tiers name the cleared tier, translated with the enum name as the key.
				clearText.text = Translator.GetText("clear_tier").Replace("{tier}", Translator.GetText(tier.ToString()));
			}

			// 見える
			animator.SetBool("Float", true);

			currentTierImage.sprite = SpriteStorage.GetTierIcon(tier);
			nextTierImage.sprite = SpriteStorage.GetTierIcon(tier + 1);
			
			// first is null when the champion has none of the filtered quest types, which hides
			// all three panels; otherwise the checks below replace these settings.
			currentQuestPanel.gameObject.SetActive(!(first == null));
			nextQuestPanel.gameObject.SetActive(!(first == null));
			retryQuestPanel.gameObject.SetActive(!(first == null));
			if (first != null)
			{
				// 表示
				foreach (var text in questTexts)
				{
					// Every quest text shows the same first quest as its condition with progress
					// over max, for example (3/5).
					text.text = $"{first.condition}({first.progress}/{first.max})";
				}

				// 非Claer
				currentQuestPanel.gameObject.SetActive((first.CanClear() == false) && (first.tierLimit <= tier));
				nextQuestPanel.gameObject.SetActive((first.CanClear() == false) && (first.tierLimit <= tier + 1));
				retryQuestPanel.gameObject.SetActive(first.CanClear());
			}
		}
	}
}
