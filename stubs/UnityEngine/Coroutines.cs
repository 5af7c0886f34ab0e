// Stand-in for Unity's coroutine yield instructions. Not Unity.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction { internal Coroutine() { } }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) => throw null;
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
        public virtual bool isDone { get => throw null; protected set => throw null; }
        public float progress => isDone ? 1f : 0f;
        public bool allowSceneActivation { get; set; } = true;
    }
}
