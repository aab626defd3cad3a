// Stand-in for the Unity engine: coroutines and yield instructions, resumed by the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float until = -1f;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1f;
                return wait;
            }
        }
        public override void Reset() => until = -1f;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;
        public bool isDone => done;
        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This is a plain event, so a handler added after Complete never runs. Unity calls a
        /// handler registered after completion synchronously.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            done = true;
            progressValue = 1f;
            var c = completed;
            completed = null;
            c?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Custom, Async, Routine }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal Wait wait;
        internal int setFrame;
        internal double until;
        internal object waitObject;
        internal Coroutine child, waiter;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
    }
}

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            all.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            object cur;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
                cur = co.routine.Current;
            }
            catch (Exception e) { Debug.LogException(e, co.owner); Finish(co); return; }
            co.setFrame = Time.frameCount;
            co.waitObject = cur;
            co.child = null;
            switch (cur)
            {
                case null: co.wait = Coroutine.Wait.NextFrame; break;
                case WaitForSeconds ws: co.wait = Coroutine.Wait.Seconds; co.until = Time.frameTime + ws.seconds; break;
                case WaitForEndOfFrame _: co.wait = Coroutine.Wait.EndOfFrame; break;
                case WaitForFixedUpdate _: co.wait = Coroutine.Wait.Fixed; break;
                case CustomYieldInstruction _: co.wait = Coroutine.Wait.Custom; break;
                case AsyncOperation _: co.wait = Coroutine.Wait.Async; break;
                case Coroutine c: co.wait = Coroutine.Wait.Routine; co.child = c; if (!c.done) c.waiter = co; break;
                case IEnumerator e:
                    co.wait = Coroutine.Wait.Routine;
                    var ch = new Coroutine(co.owner, e);
                    co.child = ch;
                    ch.waiter = co;
                    all.Add(ch);
                    Step(ch);
                    break;
                default: co.wait = Coroutine.Wait.NextFrame; break;
            }
        }

        // A finished coroutine resumes the one waiting on it at once, as in Unity.
        static void Finish(Coroutine co)
        {
            co.done = true;
            var w = co.waiter;
            co.waiter = null;
            if (w != null && !w.done && w.child == co && w.wait == Coroutine.Wait.Routine
                && !w.owner.destroyed && w.owner.gameObjectRef != null && w.owner.gameObjectRef.activeInHierarchy) Step(w);
        }

        // phase: 0 = fixed step, 1 = after Update, 2 = end of frame
        internal static void Resume(int phase)
        {
            foreach (var co in all.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || co.owner.gameObjectRef == null || !co.owner.gameObjectRef.activeInHierarchy) { co.done = true; continue; }
                bool ready = false;
                switch (co.wait)
                {
                    case Coroutine.Wait.Fixed: ready = phase == 0; break;
                    case Coroutine.Wait.EndOfFrame: ready = phase == 2; break;
                    case Coroutine.Wait.NextFrame: ready = phase == 1 && Time.frameCount > co.setFrame; break;
                    case Coroutine.Wait.Seconds: ready = phase == 1 && Time.frameCount > co.setFrame && Time.frameTime >= co.until - 1e-6; break;
                    case Coroutine.Wait.Async: ready = phase == 1 && ((AsyncOperation)co.waitObject).isDone; break;
                    case Coroutine.Wait.Routine: ready = phase == 1 && (co.child == null || co.child.done); break;
                    case Coroutine.Wait.Custom:
                        if (phase != 1) break;
                        try { ready = !((CustomYieldInstruction)co.waitObject).keepWaiting; }
                        catch (Exception e) { co.done = true; Debug.LogException(e, co.owner); }
                        break;
                }
                if (ready) Step(co);
            }
            all.RemoveAll(c => c.done);
        }

        static void StopTree(Coroutine co)
        {
            for (var c = co; c != null && !c.done; c = c.child) c.done = true;
        }
        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && co.owner == owner) StopTree(co); }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in all) if (co.owner == owner && co.routine == routine) StopTree(co);
        }
        internal static void StopByName(MonoBehaviour owner, string name)
        {
            foreach (var co in all) if (co.owner == owner && co.methodName == name) StopTree(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in all) if (co.owner == owner) co.done = true;
        }
        internal static void Clear() => all.Clear();
    }

    internal static class Invokes
    {
        sealed class Entry { public MonoBehaviour owner; public string method; public double at; public float repeat; public bool cancelled; }
        static readonly List<Entry> all = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            if (Messages.FindMethod(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            all.Add(new Entry { owner = owner, method = method, at = Time.frameTime + Math.Max(0f, time), repeat = repeat });
        }
        internal static void Cancel(MonoBehaviour owner, string method)
        {
            foreach (var e in all) if (e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
            all.RemoveAll(e => e.cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (var e in all) if (!e.cancelled && e.owner == owner && (method == null || e.method == method)) return true;
            return false;
        }
        internal static void Tick()
        {
            foreach (var e in all.ToArray())
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (Time.frameTime < e.at - 1e-6) continue;
                if (e.repeat > 0f) e.at += e.repeat; else e.cancelled = true;
                Messages.Call(e.owner, e.method);
            }
            all.RemoveAll(e => e.cancelled);
        }
        internal static void Clear() => all.Clear();
    }
}
