// Stand-in for Unity's yield instructions (YieldInstruction, Coroutine, CustomYieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil) and AsyncOperation/ResourceRequest. PlayerLoop resumes
// a coroutine when what it yielded is satisfied, on simulated time.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // a running coroutine; yielding it waits until it ends
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object m_Waiting;      // what the coroutine waits on
        internal float m_WaitUntil;     // for WaitForSeconds: Time.time to resume at
        internal bool m_Done;
        internal int m_YieldFrame;      // the frame of the last yield: a wait ends on a later frame at the earliest
        internal bool m_YieldedAtEnd;   // the last yield was at the end of m_YieldFrame

        internal Coroutine() { }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        object IEnumerator.Current { get { return null; } }

        bool IEnumerator.MoveNext() { return keepWaiting; }

        void IEnumerator.Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_End;

        public WaitForSecondsRealtime(float time)
        {
            m_End = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_End; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    // an operation that completes over frames; PlayerLoop advances it once per frame
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;
        internal bool m_AllowSceneActivation = true;
        internal int m_Priority;
        internal int m_FramesLeft;
        internal Action m_OnComplete;   // the work done when the operation completes (e.g. the scene switch)

        internal AsyncOperation(int frames, Action onComplete)
        {
            m_FramesLeft = frames;
            m_OnComplete = onComplete;
            if (frames <= 0) Complete();
            else PlayerLoop.Track(this);
        }

        public bool isDone { get { return m_IsDone; } }

        public float progress { get { return m_Progress; } }

        public int priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        // while false, progress stops at 0.9 and the operation does not complete
        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        // one frame's step; true when done
        internal bool Step()
        {
            if (m_IsDone) return true;
            if (m_FramesLeft > 0) m_FramesLeft--;
            if (m_FramesLeft > 0)
            {
                m_Progress = Math.Min(0.9f, m_Progress + 0.3f);
                return false;
            }
            if (!m_AllowSceneActivation)
            {
                m_Progress = 0.9f;
                return false;
            }
            Complete();
            return true;
        }

        internal void Complete()
        {
            if (m_IsDone) return;
            m_Progress = 1f;
            m_IsDone = true;
            var a = m_OnComplete;
            m_OnComplete = null;
            if (a != null) a();
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        internal ResourceRequest(Object asset) : base(1, null)
        {
            m_Asset = asset;
        }

        public Object asset { get { return m_Asset; } }
    }
}
