/*
 * Builds and runs a tier stage as a row of cell groups. Initialize takes the tier's pattern and
 * picks a start group, half the middle groups, an optional jungle, the other half and a boss
 * group. It creates one instance per distinct prefab and lays the entries out left to right with
 * INTERVAL gaps. A coroutine then follows the champion's x to update distance, visit each group it
 * reaches and reveal the next. TierStageManager starts these stages with a fixed revive count and
 * keeps score and buffs in static fields; on clear it reports the time and later shows the result
 * panel or, at Challenger, the game-clear dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Xml.Serialization;
using Sirenix.Serialization;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using DG.Tweening;

namespace Field
{
	public class TierStage : Stage
	{
		/// <summary>
		/// Pairs a placed cell group with its starting x; when the same prefab is picked twice,
		/// both entries share one instance.
		/// </summary>
		struct CellGroupPosition
		{
			/// <summary>
			/// インスタンス化されたCellGroup
			/// </summary>
			public readonly CellGroup instance;

			/// <summary>
			/// CellGroupの初期位置
			/// </summary>
			public readonly float position;

			public CellGroupPosition(CellGroup instance, float position)
			{
				this.instance = instance;
				this.position = position;
			}
		}

		/// <summary> 二つのCellGroup間の距離 </summary>
		const float INTERVAL = 5f;

		/// <summary> 存在しているCellGroupのリスト </summary>
		private List<CellGroupPosition> cellGroups;

		/// <summary> スタートからゴールまでの距離 </summary>
		public float distance { get; private set; }

		/// <summary> コンストラクタ </summary>
		public TierStage() { }

		/// <summary> 設定しているチャンピオン、ジェネレートオプション、階級、ボスのリストから初期化 </summary>
		public override void Initialize(GenerateOption option, Champion champion)
		{
			base.Initialize(option, champion);
			var pattern = StageTable.GetTierStagePattern(tier);

			// 生成するCellGroupのプレハブのリスト
			var cellGroupPrefabs = new List<CellGroup>()
			{
				StageTable.GetStartCellGroup()
			};

			// 前半の中盤のCellGroupを重複しないように取得
			int halfLength = pattern.length / 2;
			// halfLength rounds down, so a length of 5 gives two middle groups before the jungle
			// slot and two after it. The Count == 1 check below avoids reading index -1 on the
			// first pick.
			for (int i = 0; i < halfLength; i++)
			{
				int current = cellGroupPrefabs.Count;
				// Each pick leaves out the ids of the two groups before it, so no middle id
				// matches either of its two predecessors.
				string nextId =
					pattern.middleIds
					.Where(
						 (string id) =>
						 id != cellGroupPrefabs[current - 1].id &&
						 (cellGroupPrefabs.Count == 1 || id != cellGroupPrefabs[current - 2].id)
					)
					.Random();
				cellGroupPrefabs.Add(StageTable.GetTierStageCellGroup(nextId));
			}

			// ジャングルCellGroup
			if (pattern.hasJungle)
				cellGroupPrefabs.Add(StageTable.GetJungleCellGroup());

			// 後半の中盤のCellGroupを重複しないように取得
			for (int i = 0; i < halfLength; i++)
			{
				int current = cellGroupPrefabs.Count;
				// At this point at least two groups exist, so both previous ids are checked
				// without the guard used in the first loop.
				string nextId =
					pattern.middleIds
					.Where(
						(string id) =>
						id != cellGroupPrefabs[current - 1].id &&
						id != cellGroupPrefabs[current - 2].id
					)
					.Random();
				cellGroupPrefabs.Add(StageTable.GetTierStageCellGroup(nextId));
			}

			// ボスのCellGroup
			cellGroupPrefabs.Add(StageTable.GetBossCellGroup());

			// プレハブと生成したインスタンスのDictionary
			var instances = new Dictionary<CellGroup, CellGroup>();
			cellGroups = new List<CellGroupPosition>();

			// インスタンスを生成
			float currentPosition = 0f;
			foreach (var prefab in cellGroupPrefabs)
			{
				CellGroup instance;
				// instances is keyed by prefab, so a prefab picked again reuses its existing
				// instance, and only the first copy is initialized.
				if (!instances.ContainsKey(prefab))
				{
					prefab.gameObject.SetActive(true);
					instance = Instantiate(prefab, transform);

					// ジャングルならボス情報を追加処理に追加
					if (instance is CellGroup_Jungle)
						(instance as CellGroup_Jungle).Initialize(pattern.jungleId, Resources.Load<AudioClip>("BGM_" + pattern.jungleBgm));

					instance.Initialize();
					instances.Add(prefab, instance);
				}
				// Each entry starts where the previous one ends plus INTERVAL; for example, widths
				// 10 and 8 give positions 0, 15 and 28.
				var _instance = instances[prefab];

				// list
				cellGroups.Add(new CellGroupPosition(_instance, currentPosition));

				// それの長さ + 定数
				currentPosition += _instance.width + INTERVAL;
				
				// Everything is hidden after placement, and only the groups shown below are
				// activated.
				_instance.gameObject.SetActive(false);
			}

			// スタート & ちょっと進んだStageを並べる
			for (int i = 0; i < 2; i++)
			{
				// The start and boss groups always exist, so indexes 0 and 1 are valid.
				CellGroupPosition cellGroup = cellGroups[i];
				float position = cellGroup.position;
				CellGroup instance = cellGroup.instance;
				instance.transform.position = Vector2.right * position;
				instance.gameObject.SetActive(true);
			}

			// 1と2を表示
			See(0);
			See(1);

			// The last entry is the boss group, so its clear event calls this stage's Clear.
			var boss = cellGroups.Last().instance as CellGroup_Boss;
			boss.Initialize(pattern.bossId, Resources.Load<AudioClip>(pattern.bossBgm));
			boss.OnClear += Clear;

			// 進行度を調整
			StartCoroutine(DistanceUpdating());
		}

		/// <summary> 指定したインデックスのCellGroupを見せる </summary>
		void See(int index)
		{
			// The coroutine calls See(last + 1), which can be one past the end; that index is
			// skipped.
			if(index == cellGroups.Count)	// オーバー
				return;

			// Passing the middle switches the background; with 8 groups, for example, this fires
			// at index 5.
			if(index == cellGroups.Count / 2 + 1)
			{
				// ジャングルの半分超えたら背景変えとく
				BackgroundHandler.EnableJungle();
				AudioManager.PlaySound("curse");
			}

			// Seeing index 5 sends index 2 off, and index 0 is never sent off here.
			if(3 < index)	// 3個前のCellGroupを退場させる
				cellGroups[index - 3].instance.Leave();

			var cellGroup = cellGroups[index];
			var instance = cellGroup.instance;

			// 初期位置に置いて見せる
			instance.transform.position = Vector3.right * cellGroup.position;
			instance.See();
		}

		/// <summary> 進行度を調整 </summary>
		IEnumerator DistanceUpdating()
		{
			// distance maps the champion's x onto 0..1 between 0 and the boss group's start,
			// clamped at both ends; a boss at 100 and an x of 25 give 0.25.
			float src = 0;
			CellGroupPosition dstPos = cellGroups.Last();
			float dst = dstPos.position;

			// 始めは0だから
			int last = 0;
			CellGroupPosition lastGroup = cellGroups[last];
			lastGroup.instance.Visit();

			// リストを回して
			while (true)
			{
				yield return new WaitForEndOfFrame();

				// 現在位置
				float pos = champion.transform.position.x;

				// 進行度の更新
				distance = Mathf.InverseLerp(src, dst, pos);

				// 他のcellGroupのposがこいつを超えたら
				CellGroupPosition nextGroup = cellGroups[last + 1];
				// Passing the next group's start makes that group the visited one and reveals the
				// group after it. The loop ends once the boss group is visited, before last + 1
				// can run past the end of the list.
				if (nextGroup.position < pos)
				{
					// 進める
					last = last + 1;

					// 見る
					See(last + 1);

					// 訪れる
					lastGroup = cellGroups[last];
					lastGroup.instance.Visit();
				}

				// 最終でループを抜ける
				if (last == cellGroups.Count - 1)
					break;
			}
		}

		/// <summary> コインを取る </summary>
		void PickCoin()
		{
			
		}
	}

	public class TierStageManager : StageManager
	{
		/// <summary>
		/// OnClearTierStage carries the wall-clock time since InitEach, and OnEndTierStage carries
		/// the score; both are raised from Clear.
		/// </summary>
		public static event Action<Stage.GenerateOption> OnStartTierStage;
		public static event Action<Stage.GenerateOption, TimeSpan> OnClearTierStage;
		public static event Action<Stage.GenerateOption, int> OnEndTierStage;

		/// <summary> 固定する復活回数 </summary>
		private const int MAX_RES_COUNT = 3;

		/// <summary> 開始時刻 </summary>
		private DateTime startingTime;

		/// <summary> 提出したか </summary>
		private bool isSubmitted;

		/// <summary> クリア時のディレイ </summary>
		private const float clearWaitingTime = 6f;

		/// <summary> タワーステージを開始する </summary>
		public static void StartTierStage(Stage.GenerateOption option, bool isRetry = false)
		{
			// The skin comes from the tier's pattern, and every tier stage gets MAX_RES_COUNT
			// revives.
			Skin skin = StageTable.GetTierStagePattern(option.tier).skin;
			StartStage("Tier Stage", option, skin, MAX_RES_COUNT, isRetry);
		}

		/// <summary> 得点 </summary>
		public static Updatable<int> score { get; private set; }

		/// <summary> バフのリスト </summary>
		public static List<Buff> buffs { get; private set; }

		/// <summary> ステージにキャスト </summary>
		TierStage tierStage { get { return (TierStage)stage; } }

		// Initialize======================================
		protected override void InitOnce()
		{
			base.InitOnce();
			score = new Updatable<int>(0);

			// バフ
			buffs = new List<Buff>();
			// The current champion's skin buffs seed the static buffs list.
			foreach (var buff in AdvStaticComponent<Player>.instance.GetChampion(championId).GetSkinBuffs())
				buffs.Add(buff);
		}

		protected override Stage CreateStage()
		{
			var _stage = new GameObject().AddComponent<TierStage>();
			_stage.name = "Tier Stage";
			return _stage;
		}

		protected override void InitEach()
		{
			Debug.Log("On Start TierStage");
			base.InitEach();
			// Points added to the stage score also go to the static score.
			stage.score.OnAdd += score.Add;
			stageUI.EnableDistance();

			// フェードイン
			TierPassAnimation.Animate();

			// イベント
			OnStartTierStage?.Invoke(option);

			// バフをつける
			buffs.ForEach(champion.AddBuff);

			// Jungle Buff
			champion.OnAddJungleBuff += (buff) => {
				AudioManager.PlaySound("get_buff");
				buffs.Add(buff);
			};

			// The result panel uses StageManager.elapsedTime rather than this wall-clock start.
			startingTime = DateTime.Now;
		}

		public override void GameOver()
		{
			TierStageGameOverPanel.Float();
			base.GameOver();
		}

		/// <summary> 死んだらもっかいタワー </summary>
		public override void Retry()
		{
			StartTierStage(option, true);
		}

		/// <summary> 次のタワー </summary>
		public void NextStage()
		{
			if (isSubmitted)
				return;

			// The flag stops repeated calls from acting more than once on this manager.
			isSubmitted = true;

			Stage.GenerateOption currentOption = option;

			// Challenger has no next tier, so the game-clear dialog shows. For any other tier, the
			// tier goes up by one and the stage restarts with it, with isRetry set.
			if (currentOption.tier == Tier.Challenger)
			{
				GameClearDialog.Float((int)score, AdvStaticComponent<Player>.instance.GetChampion(option.championId).highScore);
			}
			else
			{
				currentOption.tier++;
				StartTierStage(currentOption, true);
			}
		}

		/// <summary> クリア時の処理 </summary>
		protected override void Clear()
		{
			base.Clear();

			// イベント
			OnClearTierStage?.Invoke(option, DateTime.Now - startingTime);
			OnEndTierStage?.Invoke(option, (int)score);

			StartCoroutine(Clearing());
		}

		/// <summary> クリア時のコルーチン </summary>
		private IEnumerator Clearing()
		{
			// ReportBestTime returns the new-record flag that is later passed to the result panel.
			// The leaderboard gets whole seconds, so 83.7 s is sent as 83.
			ChampionCard card = AdvStaticComponent<Player>.instance.GetChampion(option.championId);

			// クリア時点のタイム
			float elapsedTime = StageManager.elapsedTime;

			// ベストタイム保存
			bool isNewRecord = card.ReportBestTime(option.tier, elapsedTime);
			// The clear time in seconds goes to the champion's tier leaderboard (refused while nobody is signed in).
			Social.ReportScore((long)elapsedTime, GPGSResources.GetTierLeaderBoardId(option.championId, option.tier), null);

			// 待つ
			yield return new WaitForSeconds(clearWaitingTime);

			// This runs after the clearWaitingTime wait, counted in scaled time; at Challenger the
			// game-clear dialog replaces the result panel.
			if (option.tier == Tier.Challenger)
			{
				GameClearDialog.Float((int)score, card.highScore);
			}
			else
			{
				StageSelectPanel.Float(elapsedTime, isNewRecord);
			}
		}

		/// <summary> 復活に必要なコインの量 </summary>
		protected override int GetResGold()
		{
			// The revive cost is looked up for the current tier.
			return TierTable.GetResCoin(StageManager.tier);
		}
	}
}
