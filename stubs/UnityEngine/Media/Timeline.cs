// Stand-in for the Unity engine: UnityEngine.Playables and UnityEngine.Timeline, plain holders; nothing evaluates clips.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Playables;

namespace UnityEngine
{
    public interface IExposedPropertyTable { }

    [Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public Object defaultValue;
        /// <summary>
        /// The resolver is ignored and defaultValue is returned. Unity first looks the reference up
        /// by its exposed name in the resolver and uses defaultValue only when that lookup finds
        /// nothing.
        /// </summary>
        public T Resolve(IExposedPropertyTable resolver) { return defaultValue as T; }
    }
}

namespace UnityEngine.Playables
{
    public interface IPlayableBehaviour { }

    public struct FrameData { }

    // A playable only carries its behaviour: no graph connects inputs and no time passes.
    public struct Playable
    {
        internal object behaviour;
        public static Playable Null { get { return new Playable(); } }
        public int GetInputCount() { return 0; }
        public Playable GetInput(int inputPort) { throw new ArgumentOutOfRangeException(nameof(inputPort)); }
        public PlayableGraph GetGraph() { return new PlayableGraph(); }
        public double GetTime() { return 0; }
    }

    // No director builds graphs here, so a graph has no root playables and no resolver.
    public struct PlayableGraph
    {
        public Playable GetRootPlayable(int index) { return Playable.Null; }
        public IExposedPropertyTable GetResolver() { return null; }
    }

    public struct ScriptPlayable<T> where T : class, IPlayableBehaviour, new()
    {
        Playable playable;
        static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Unity copies the template; here a shallow copy of its fields.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            // inputCount is ignored, so the playable never has inputs. Unity's Create gives the
            // playable that many input ports.
            var behaviour = template == null ? new T() : (T)clone.Invoke(template, null);
            return new ScriptPlayable<T> { playable = new Playable { behaviour = behaviour } };
        }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) { return Create(graph, null, inputCount); }

        public T GetBehaviour() { return playable.behaviour as T; }
        public static implicit operator Playable(ScriptPlayable<T> playable) { return playable.playable; }
        public static explicit operator ScriptPlayable<T>(Playable playable) { return new ScriptPlayable<T> { playable = playable }; }
    }

    public abstract class PlayableBehaviour : IPlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, All = 31 }

    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

    [Serializable]
    public class TimelineClip
    {
        public double start { get; set; }
        public string displayName { get; set; }
        public Object asset { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public TrackClipTypeAttribute(Type clipClass) { }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        [SerializeField] List<TimelineClip> m_Clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() { return m_Clips; }
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) { return Playable.Null; }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) { return Playable.Null; }
    }
}
