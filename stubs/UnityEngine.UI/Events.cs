// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction). Not Unity: a plain list of
// listeners, called in the order they were added. Listeners added from code are not copied by
// Instantiate, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners;

        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
        public void Invoke()
        {
            if (listeners == null) return;
            foreach (var call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> listeners;

        public void AddListener(UnityAction<T0> call) => (listeners ??= new List<UnityAction<T0>>()).Add(call);
        public void Invoke(T0 arg0)
        {
            if (listeners == null) return;
            foreach (var call in listeners.ToArray()) call(arg0);
        }
    }
}
