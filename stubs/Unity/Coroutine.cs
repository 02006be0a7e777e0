// Stand-in for the Unity engine's coroutine types (Coroutine, YieldInstruction, WaitForEndOfFrame,
// CustomYieldInstruction); Engine.Frame resumes them.
// Not rebuilt: no WaitForFixedUpdate, WaitUntil or realtime waits.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForEndOfFrame : YieldInstruction { }


    /// <summary>
    /// Unlike Unity's class, this one does not implement IEnumerator; the stub only polls
    /// keepWaiting.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done, endOfFrame;
        int yieldFrame;
        CustomYieldInstruction custom;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal void Wait(object y) { yieldFrame = Time.frameCount; endOfFrame = y is WaitForEndOfFrame; custom = y as CustomYieldInstruction; }

        internal bool Ready(bool atEnd)
        {
            if (done) return false;
            if (owner == null) { done = true; return false; }
            if (atEnd || endOfFrame) return atEnd && endOfFrame;
            return Time.frameCount > yieldFrame && (custom == null || !custom.keepWaiting);
        }
    }
}
