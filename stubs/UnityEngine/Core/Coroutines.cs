// Stand-in for Unity's coroutine scheduler and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeD + time; }
        public override bool keepWaiting { get { return Time.realtimeD + 1e-6 < until; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitingOn;
        internal double waitUntil;
        internal StandIn.Coroutines.Phase phase;
        internal Coroutine parent;
    }

    /// <summary>A background operation that coroutines can wait for (scene loads, asset bundle loads).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool doneFlag;
        internal Action onAdvance;
        public bool isDone { get { return doneFlag; } }
        public float progress { get { return progressValue; } }
        /// <summary>
        /// Nothing here reads this flag, so a load finishes even when it is false. In Unity, such a
        /// load stops at progress 0.9 and isDone stays false until the flag is set.
        /// </summary>
        public bool allowSceneActivation = true;
        internal void Advance() { if (onAdvance != null) onAdvance(); }
        internal void Finish()
        {
            progressValue = 1f;
            doneFlag = true;
        }
    }
}

namespace StandIn
{
    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray())
                if (ReferenceEquals(c.owner, owner) && ReferenceEquals(c.routine, routine)) Kill(c);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Kill(c);
        }
        static void Kill(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
        }
        internal static void Clear() { running.Clear(); }

        /// <summary>Advances the routine until it yields something to wait for.</summary>
        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (!more || c.owner.destroyed) { Finish(c); return; }
                object y = c.routine.Current;
                c.waitingOn = null;
                if (y == null) { c.phase = Phase.Update; c.waitUntil = double.MinValue; c.waitingOn = Time.frameCount; return; }
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) { c.phase = Phase.Update; c.waitUntil = Time.timeD + ws.seconds; c.waitingOn = ws; return; }
                if (y is WaitForFixedUpdate) { c.phase = Phase.Fixed; c.waitingOn = y; return; }
                if (y is WaitForEndOfFrame) { c.phase = Phase.EndOfFrame; c.waitingOn = y; return; }
                Coroutine nested = y as Coroutine;
                if (nested == null && y is IEnumerator && !(y is CustomYieldInstruction))
                    nested = Start(c.owner, (IEnumerator)y);
                if (nested != null)
                {
                    if (nested.done) continue;
                    nested.parent = c;
                    c.waitingOn = nested;
                    c.phase = Phase.Update;
                    return;
                }
                if (y is AsyncOperation && ((AsyncOperation)y).isDone) continue;
                c.phase = Phase.Update;
                c.waitingOn = y;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            Coroutine p = c.parent;
            if (p != null && !p.done && ReferenceEquals(p.waitingOn, c)) Step(p);
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitingOn;
            // A yielded int lands here as well as the frame number stored for yield null, so yield
            // return 5 waits until Time.frameCount passes 5. In Unity, any int waits exactly one
            // frame.
            if (w is int) return Time.frameCount > (int)w;
            if (w is WaitForSeconds) return Time.timeD + 1e-6 >= c.waitUntil;
            if (w is Coroutine) return false;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            CustomYieldInstruction cy = w as CustomYieldInstruction;
            if (cy != null) return !cy.keepWaiting;
            // Any other yielded object, such as a string, is ready once Time.frameCount passes 0,
            // so it resumes in the same frame's Update pass. Unity resumes it on the next frame.
            return Time.frameCount > 0;
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done || c.phase != phase) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Kill(c); continue; }
                if (phase == Phase.Update && !Ready(c)) continue;
                Step(c);
            }
        }
    }
}
