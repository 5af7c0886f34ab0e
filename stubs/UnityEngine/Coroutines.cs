// Stand-in for Unity's coroutine yield instructions. Not Unity.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running routine: its stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal Coroutine() { }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int frame;
        internal double until;
        internal object on;
        internal List<Coroutine> waiters;
    }
    internal enum Wait { None, Frame, Seconds, EndOfFrame, Async, Custom, Child }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>Waited on while keepWaiting is true (WWW derives from it).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>Waited on until isDone (scene loads, web requests).</summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_done;
        public virtual bool isDone { get => m_done; protected set => m_done = value; }
        internal void SetDone() => isDone = true;
    }
}
