// Stand-in for the ProCamera2D asset (Com.LuisPedroFonseca.ProCamera2D): a camera that keeps its targets, boundaries and
// shake presets; it follows nothing and shakes nothing on screen.
using System.Collections.Generic;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f, TargetInfluenceV = 1f;
        public Vector2 TargetOffset;
    }

    public class ProCamera2D : MonoBehaviour
    {
        static ProCamera2D instance;

        public static ProCamera2D Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2D>();
                return instance;
            }
        }

        public static bool Exists => Instance != null;

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float HorizontalFollowSmoothness = .15f;

        void Awake() { instance = this; }

        /// <summary>
        /// The duration is ignored and the target is added at full influence straight away, whereas
        /// ProCamera2D blends the influence in over that time.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            float duration = 0f, Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
            => CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
            => transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
    }

    public class ShakePreset : ScriptableObject { }

    public class ProCamera2DShake : MonoBehaviour
    {
        static ProCamera2DShake instance;

        public static ProCamera2DShake Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<ProCamera2DShake>();
                return instance;
            }
        }

        public static bool Exists => Instance != null;

        public List<ShakePreset> ShakePresets = new List<ShakePreset>();

        void Awake() { instance = this; }

        /// <summary>
        /// Empty body: the camera never moves, unlike ProCamera2D, which plays the preset's shake.
        /// </summary>
        public void Shake(ShakePreset preset) { }

        public void Shake(string presetName)
        {
            if (!ShakePresets.Exists(p => p != null && p.name == presetName))
                Debug.LogWarning("Could not find a shake preset with the name: " + presetName);
        }
    }

    /// <summary>
    /// These values are only stored; the camera is never clamped to them, as ProCamera2D would do.
    /// </summary>
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public bool UseNumericBoundaries;
        public bool UseTopBoundary, UseBottomBoundary, UseLeftBoundary, UseRightBoundary;
        public float TopBoundary, BottomBoundary, LeftBoundary, RightBoundary;
    }

    public class ProCamera2DRails : MonoBehaviour
    {
        public List<CameraTarget> CameraTargets = new List<CameraTarget>();

        public CameraTarget AddRailsTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f,
            Vector2 targetOffset = default(Vector2))
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV, TargetOffset = targetOffset };
            CameraTargets.Add(target);
            return target;
        }
    }
}
