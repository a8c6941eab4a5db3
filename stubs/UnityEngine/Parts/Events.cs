// Stand-in for Unity's engine: UnityEvent and UnityAction (written from the project's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Persistent listeners are the scene's own wiring (the inspector's): copies keep them and
    // RemoveAllListeners leaves them. Invoke calls them first, then the listeners added by code.
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> persistent = new List<UnityAction>();
        [NonSerialized] List<UnityAction> calls;

        // Stand-in only: wires a listener as the inspector would.
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in persistent.ToArray()) call();
            if (calls != null) foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [SerializeField] List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();
        [NonSerialized] List<UnityAction<T0>> calls;

        // Stand-in only: wires a listener as the inspector would.
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
        public void RemoveAllListeners() => calls?.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in persistent.ToArray()) call(arg0);
            if (calls != null) foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
