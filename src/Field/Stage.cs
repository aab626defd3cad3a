/*
 * Base class for a playable stage prefab. Awake publishes the stage as the static instance and
 * subscribes to beacon entries. Initialize, which StageManager calls after creating the stage,
 * binds the champion, resets the gold, gem and score counters, and sets up the camera, shake and
 * rails. Subclasses override the camera influence and offset, beacon handling and Clear. Pause and
 * Resume add and remove a zero time scale keyed by this stage, and OnDestroy removes both that
 * scale and the beacon subscription.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

namespace Field
{
    public abstract class Stage : SerializedMonoBehaviour
    {
        public static AssetBundle bundle;
        public static Stage instance { get; private set; }
        public static Tier tier { get; private set; }
        public UpdatableInt gold { get; protected set; }
        public UpdatableInt gem { get; protected set; }
        public UpdatableInt score { get; protected set; }

        protected Champion champion { get; private set; }

        public event Action OnClear;

        public struct GenerateOption
        {
            public Tier tier;
            public string championId;
            public string championSkin;
        }
        protected GenerateOption option;

        protected virtual void Awake()
        {
            instance = this;
            Beacon.OnEnter += OnBeaconEvent;
        }

        public void Pause()
        {
            TimeManager.AddTimeScale(0, this);
        }

        public void Resume()
        {
            TimeManager.RemoveTimeScale(this);
        }

        /// <summary>
        /// Beacon.OnEnter is static, so unsubscribing here keeps a destroyed stage from handling
        /// beacons in later scenes.
        /// </summary>
        protected virtual void OnDestroy()
        {

            InputManager.TryRemoveBackButtonEvent(Pause);
            InputManager.TryRemoveBackButtonEvent(Resume);

            TimeManager.RemoveTimeScale(this);

            Beacon.OnEnter -= OnBeaconEvent;
        }

        protected virtual void OnBeaconEvent(string id)
        {

        }

        protected virtual ProCamera2D CreateCamera()
        {
            // Every Camera not on the ProCamera2D object is destroyed. An existing ProCamera2D is
            // reused; otherwise the cached static Field.Camera is returned.
            var cameras = FindObjectsOfType<Camera>();
            var proCamera = FindObjectOfType<ProCamera2D>();
            foreach (var cam in cameras)
            {
                if (cam.gameObject != proCamera?.gameObject)
                {
                    DestroyImmediate(cam.gameObject);
                }
            }
            if (proCamera != null)
            {
                return proCamera;
            }
            if (Camera.main != null)
            {
                DestroyImmediate(Camera.main.gameObject);
            }

            return CacheObjectManager.GetAsStatic<ProCamera2D>("Field.Camera");
        }

        public virtual void Initialize(GenerateOption option, Champion champion)
        {
            this.champion = champion;
            // Time.timeScale persists across scene loads, so this undoes slow motion left by a
            // previous stage, such as the 0.1 set by a failed visit quest.
            Time.timeScale = 1;

            this.option = option;
            tier = option.tier;

            AdvStaticComponent<PoolingSystem>.TryLoad();

            GamePad.Float();
            // Fresh counters for each stage. StageManager forwards their additions into its
            // run-wide gold and gem.
            gold = new UpdatableInt(0);
            gem = new UpdatableInt(0);
            score = new UpdatableInt(0);

            // Each coin or gem adds 1, and a score event adds the amount it carries.
            champion.OnAcquireCoin += () => { gold.Add(1); };
            champion.OnAcquireGem += () => { gem.Add(1); };
            champion.OnAcquireScore += (score) => { this.score.Add(score); };

            var inf = GetCameraInfluence();
            ProCamera2D pc = CreateCamera();
            // With the default influence (1, 0), the camera follows the champion horizontally
            // only, offset 3 units ahead.
            pc.AddCameraTarget(champion.transform, inf.x, inf.y, 0, GetCameraOffset());
            if (ProCamera2DShake.Exists)
            {
                // Camera shake is on when the stored preference is 1; a missing key reads as on,
                // as in the settings and pause panels.
                ProCamera2DShake.Instance.enabled
                    = PlayerPrefs.GetInt("CAMERA_SHAKE", 1) == 1
                    ? true
                    : false;
            }

            var rail = FindObjectOfType<ProCamera2DRails>();
            if (rail != null)
            {
                // A rails target follows the champion with an upward offset of 2 units.
                rail.AddRailsTarget(champion.transform, 1f, 1f, Vector2.up * 2f);
            }

            BackgroundHandler.EnableStage();
        }

        protected virtual Vector2 GetCameraInfluence()
        {
            return new Vector2(1f, 0f);
        }

        protected virtual Vector2 GetCameraOffset()
        {
            return new Vector2(3f, 0);
        }

        [Button]
        protected virtual void Clear()
        {
            OnClear?.Invoke();
        }
    }
}
