/*
 * Drives a run across scene loads through static state. A subclass's StartStage stores the option,
 * skin and revive limit and loads the scene. This component's Awake in that scene runs InitOnce
 * only at the start of a run, then InitEach, which spawns the champion, creates and initializes
 * the stage and wires its events. Gold and gem the stage collects flow into run-wide counters. The
 * champion's death opens the resurrection panel or ends the game. Exit and GameOver both save
 * through SaveResult, which reports the champion id, gold, gem and elapsed time to OnExitStage.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Field
{
    public abstract class StageManager : StaticComponent<StageManager>
    {
        /// <summary>
        /// True until any StartStage runs, so a scene opened directly uses the inspector's
        /// debugOption and debugMapSkin.
        /// </summary>
        private static bool isDebugMode = true;

        public static event Action<string, int, int, float> OnExitStage;

        public static event Action OnStartStage;
        public static event Action OnEndStage;
        public static event Action OnClearStage;

        [SerializeField] Stage.GenerateOption debugOption = new Stage.GenerateOption
        {
            tier = Tier.Bronze,
            championId = "il",
            championSkin = "normal"
        };
        [SerializeField] Skin debugMapSkin;

        public static Updatable<int> gold { get; private set; }
        public static Updatable<int> gem { get; private set; }

        public static Resurrection resurrection { get; private set; }

        public static Stage stage { get; private set; }

        public static Champion champion { get; private set; }

        public static Tier tier => option.tier;

        public static string championId => option.championId;

        /// <summary>
        /// Uses unscaled time, so pauses still count. InitEach resets startTime on every load, so
        /// this measures only the current attempt.
        /// </summary>
        public static float elapsedTime => Time.unscaledTime - startTime;

        static float startTime;
        /// <summary>
        /// InitOnce sets this to true, so later scene loads skip run-wide setup and keep gold, gem
        /// and resurrections until a fresh StartStage or a game over resets it.
        /// </summary>
        static bool isRetry = false;

        public static Stage.GenerateOption option { get; private set; }

        public static Skin mapSkin { get; private set; }

        private static int maxResCount = 3;

        protected static void StartStage(string SceneName, Stage.GenerateOption option, Skin mapSkin, int maxResCount, bool isRetry = false)
        {
            isDebugMode = false;
            // The &= can only clear the flag. Passing false forces a fresh run, and passing true
            // keeps a run going only if the flag was already set.
            StageManager.isRetry &= isRetry;
            StageManager.mapSkin = mapSkin;
            StageManager.maxResCount = maxResCount;
            StageManager.option = option;
            DarkChange.LoadScene(SceneName);
        }

        private bool isSaved;

        protected StageUI stageUI { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            GameObjectPoolingSystem.Clear();
            EffectAnimator.TryLoad();

            // Runs before InitOnce and InitEach so both read the debug option and skin.
            if (isDebugMode)
            {
                option = debugOption;
                mapSkin = debugMapSkin;
            }

            if (!isRetry)
            {
                InitOnce();
            }

            InitEach();

            SpriteStorage.ClearCachedSprites();
            // Collects and unloads after setup, once the previous scene's cached sprites have been
            // dropped.
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        protected virtual void InitOnce()
        {
            string name = "field";

            BundleLoader.LoadLocal(name, (AssetBundle bundle) =>
            {
                Stage.bundle = bundle;
            });

            // Marks the run as started, so later loads through StartStage with isRetry true, or
            // reloads without StartStage, skip this method.
            isRetry = true;
            gold = new Updatable<int>(0);
            gem = new Updatable<int>(0);

            startTime = Time.unscaledTime;

            // Created once per run, so revives used so far carry over to later loads until the run
            // is reset.
            resurrection = new Resurrection(option.championId, maxResCount, GetResGold);
        }

        protected virtual void InitEach()
        {
            mapSkin.Use();
            AudioManager.PlayMusic(mapSkin.GetBgm(), 1.5f);
            if (mapSkin.GetEnv() != null)
            {
                AudioManager.PlayEnv(mapSkin.GetEnv());
            }

            var upgrades = AdvStaticComponent<Player>.instance.GetChampion(option.championId).upgrades;
            // Reads the hp, damage, cooltime and magnetic upgrade entries of the player's
            // champion, so each key must be present.
            champion = Champion.Generate(option.championId, option.championSkin, new Champion.UpgradeValue
            {
                hp = upgrades["hp"].GetValue(),
                damage = upgrades["damage"].GetValue(),
                cooltime = upgrades["cooltime"].GetValue(),
                magnetic = upgrades["magnetic"].GetValue(),
            });
            // Each kill adds 1 run gold and plays a gold effect half a unit above the target.
            champion.OnKill += (IHitableObject target) =>
            {
                gold++;
                EffectAnimator.Play("gold fx", target.GetPosition() + Vector2.up / 2);
                AudioManager.PlaySound("coin3");
            };

            champion.transform.position += Vector3.one * 3;
            // Offers the resurrection panel while revives remain; otherwise ends the game.
            champion.OnDead += () =>
            {
                if (resurrection.hasResCount)
                    ResurrectionPanel.Float();
                else
                    GameOver();
            };

            startTime = Time.unscaledTime;
            stage = CreateStage();
            stage.transform.position = Vector3.zero;

            // Initialize must run before the subscriptions below, because it creates the stage's
            // gold and gem counters.
            stage.Initialize(option, champion);

            stage.OnClear += Clear;
            stage.gold.OnAdd += gold.Add;
            stage.gem.OnAdd += gem.Add;

            stageUI = StageUI.Load();

            OnStartStage?.Invoke();
        }

        protected virtual void Clear()
        {
            OnClearStage?.Invoke();
            ClearAnimation.Float();
        }

        protected abstract int GetResGold();

        protected abstract Stage CreateStage();

        public abstract void Retry();

        public static void SpendGold(int gold)
        {
            StageManager.gold.Minus(gold);
        }

        public virtual void GameOver()
        {
            AudioManager.PlayMusic("bgm_fail", 1.5f);
            // Run-wide state is rebuilt on the next load after saving, so a retry starts with fresh
            // gold, gem and revives.
            SaveResult();
            isRetry = false;
        }

        public virtual void Exit()
        {
            SaveResult();
            Destroy(gameObject);
            DarkChange.LoadScene("StoreScene");
        }

        private void SaveResult()
        {
            Debug.Log("Save Result... ");

            // isSaved belongs to this instance, so an Exit after GameOver in the same scene does
            // not report twice.
            if (isSaved)
                return;

            OnEndStage?.Invoke();
            isSaved = true;
            _SaveResult();
        }

        protected virtual void _SaveResult()
        {
            OnExitStage?.Invoke(championId, gold, gem, elapsedTime);
        }
    }
}
