// Stand-in for the engine's coroutines: Coroutine, nested enumerators and the yield instructions, resumed by EngineLoop frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits in scaled time (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits in unscaled time.</summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        /// <summary>
        /// In the engine this type is a CustomYieldInstruction that runs as an enumerator; here
        /// Coroutine checks unscaled time for it directly.
        /// </summary>
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private readonly List<Coroutine> waiters = new List<Coroutine>();
        private object wait;
        private double until;
        private int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool endOfFrame => wait is WaitForEndOfFrame;

        /// <summary>Whether what it yielded is over; never in the frame it yielded.</summary>
        internal bool Ready => !done && frame < Time.frameCount && wait switch
        {
            WaitForSeconds _ => Time.timeD >= until,
            WaitForSecondsRealtime _ => Time.unscaledTimeD >= until,
            Coroutine c => c.done,
            AsyncOperation op => op.isDone,
            WaitForEndOfFrame _ => false,
            _ => true
        };

        /// <summary>Runs the innermost enumerator to its next yield; a finished inner one hands back to the outer.</summary>
        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(); return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(); return; }
                    continue;
                }
                wait = top.Current;
                frame = Time.frameCount;
                switch (wait)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case Coroutine c when c.done: continue;
                    case Coroutine c: c.waiters.Add(this); return;
                    case WaitForSeconds w: until = Time.timeD + w.seconds; return;
                    case WaitForSecondsRealtime w: until = Time.unscaledTimeD + w.seconds; return;
                    default: return;
                }
            }
        }

        private void Finish()
        {
            done = true;
            foreach (var w in waiters)
                if (w.wait == this) w.Step();
        }
    }
}
