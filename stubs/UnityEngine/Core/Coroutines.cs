// Stand-in for Unity's coroutine scheduler and its yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, Routine, Operation }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal int frame;
        internal double until;
        internal object on;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting => !m_predicate();
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            all.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in all.ToArray())
                if (c.owner == (object)owner && match(c)) { c.done = true; all.Remove(c); }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            c.wait = Coroutine.Wait.None;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                c.frame = Time.frameCount;
                switch (top.Current)
                {
                    case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.until = Time.timeAsDouble + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine other: if (other.done) continue; c.wait = Coroutine.Wait.Routine; c.on = other; return;
                    case AsyncOperation op: if (op.isDone) continue; c.wait = Coroutine.Wait.Operation; c.on = op; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.wait = Coroutine.Wait.Frame; return;
                }
            }
        }

        static void Finish(Coroutine c) { c.done = true; all.Remove(c); }

        // Resumes the coroutines whose wait of the given kind is over (kind None: the ones checked after Update).
        internal static void Resume(Coroutine.Wait phase)
        {
            foreach (var c in all.ToArray())
            {
                if (c.done || Object.IsNull(c.owner)) { if (!c.done) Finish(c); continue; }
                bool go;
                switch (c.wait)
                {
                    case Coroutine.Wait.EndOfFrame: go = phase == Coroutine.Wait.EndOfFrame; break;
                    case Coroutine.Wait.Frame: go = phase == Coroutine.Wait.None && Time.frameCount > c.frame; break;
                    case Coroutine.Wait.Seconds: go = phase == Coroutine.Wait.None && Time.frameCount > c.frame && Time.timeAsDouble >= c.until - 1e-6; break;
                    case Coroutine.Wait.Routine: go = phase == Coroutine.Wait.None && ((Coroutine)c.on).done; break;
                    case Coroutine.Wait.Operation: go = phase == Coroutine.Wait.None && ((AsyncOperation)c.on).isDone; break;
                    default: go = false; break;
                }
                if (go) Step(c);
            }
        }
    }
}
