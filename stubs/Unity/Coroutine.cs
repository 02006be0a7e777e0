// Stand-in for the Unity engine's coroutine types (Coroutine, YieldInstruction, WaitForEndOfFrame,
// WaitForSeconds, CustomYieldInstruction); Engine.Frame resumes them.
// Not rebuilt: no WaitForFixedUpdate, WaitUntil or realtime waits.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Kind { NextFrame, Seconds, Custom, Nested, EndOfFrame }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        Kind kind;
        int yieldFrame;
        float resumeAt;
        CustomYieldInstruction custom;
        Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Stop() { done = true; }

        internal void Wait(object y)
        {
            yieldFrame = Time.frameCount;
            kind = Kind.NextFrame;
            switch (y)
            {
                case WaitForSeconds w: kind = Kind.Seconds; resumeAt = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: kind = Kind.EndOfFrame; break;
                case CustomYieldInstruction c: kind = Kind.Custom; custom = c; break;
                case Coroutine n: WaitFor(n); break;
                case IEnumerator e: WaitFor(Engine.StartCoroutine(owner, e)); break;
            }
        }

        void WaitFor(Coroutine child)
        {
            if (child == null || child.done) return;
            child.waiter = this;
            kind = Kind.Nested;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (owner == null) { done = true; return false; }
            if (endOfFrame) return kind == Kind.EndOfFrame;
            if (Time.frameCount <= yieldFrame) return false;
            switch (kind)
            {
                case Kind.NextFrame: return true;
                case Kind.Seconds: return Time.time >= resumeAt;
                case Kind.Custom:
                    try { return !custom.keepWaiting; }
                    catch (System.Exception e) { Engine.Report(e); done = true; return false; }
                default: return false;
            }
        }

        internal void Finish()
        {
            done = true;
            Coroutine w = waiter;
            waiter = null;
            if (w != null && !w.done) Engine.StepWaiter(w);
        }
    }
}
