// Stand-in for Unity's player loop (the engine is not here). The host's part drives it: each Frame()
// advances Time by a fixed frame time and runs Start, Update, coroutines, tickers (UniRx,
// iTween), LateUpdate, end-of-frame coroutines and the pending Destroy calls, in that order.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static bool endOfFrame;

        /// <summary>Seconds of unscaled time that one frame lasts.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Called each frame after the coroutines, on the same clock (timers, tweens).</summary>
        public static event Action Tick;

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started || !Live(mb)) continue;
                mb.started = true;
                Messages.Send(mb, "Start", null);
            }
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.started && Live(mb)) Messages.Send(mb, "Update", null);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.startFrame < Time.frameCount) c.Resume(false);
            Tick?.Invoke();
            foreach (MonoBehaviour mb in Behaviours.ToArray())
                if (mb.started && Live(mb)) Messages.Send(mb, "LateUpdate", null);
            endOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done) c.Resume(true);
            endOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                if (d.Key != null) d.Key.DestroyNow();
            }
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>Destroys every object and forgets all pending work, as a new scene would start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.AllRoots()) go.DestroyNow();
            GameObject.All.Clear();
            Behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            Tick = null;
            Time.Reset();
        }

        static bool Live(MonoBehaviour mb)
        {
            return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Resume(endOfFrame);
            return c;
        }

        // A coroutine that waits for another goes on in the frame that the other ends, as in Unity.
        internal static void ResumeWaiting(Coroutine finished)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Waits(finished)) c.Resume(endOfFrame);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of nested enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int startFrame;
        object waiting;
        float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            startFrame = Time.frameCount;
        }

        internal bool Waits(Coroutine other) { return !done && ReferenceEquals(waiting, other); }

        internal void Resume(bool atEndOfFrame)
        {
            if (waiting != null && !(waiting is Coroutine) && (waiting is WaitForEndOfFrame) != atEndOfFrame) return;
            if (waiting is WaitForSeconds && Time.time < waitUntil) return;
            if (waiting is Coroutine other && !other.done) return;
            waiting = null;
            while (!done)
            {
                if (owner == null) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; PlayerLoop.ResumeWaiting(this); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine)) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; waiting = w; }
                else if (y is WaitForEndOfFrame || y is Coroutine) waiting = y;
                else waiting = new object();
                startFrame = Time.frameCount;
                return;
            }
        }
    }
}
