// Stand-in for Unity's engine: Animator without controller files (written from the project's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A trigger puts the animator in the state of that name for its clip length, then it goes back to
    // its rest state. Time passes only while it is enabled and active. Lengths and the rest state are
    // set by the host (Host.SetClipLength, Host.SetRestState).
    public sealed class Animator : Behaviour
    {
        [SerializeField] internal string restState = "Null";
        [SerializeField] internal ClipLengths lengths = new ClipLengths();
        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] Dictionary<string, bool> bools;

        string current => state ?? restState;

        public void SetTrigger(string name)
        {
            state = name;
            stateTime = 0;
        }

        public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current, lengths.Of(current));

        void Update()
        {
            if (state == null) return;
            stateTime += Time.deltaTime;
            if (stateTime >= lengths.Of(state)) state = null;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        public float length { get; }
        internal AnimatorStateInfo(string name, float length) { this.name = name; this.length = length; }
        public bool IsName(string name) => this.name == name;
    }

    // Clip or animation lengths by name, 1 s unless the host set one; lists so that copies keep them.
    [Serializable]
    internal sealed class ClipLengths
    {
        public List<string> names = new List<string>();
        public List<float> seconds = new List<float>();
        public float Of(string name) { int i = names.IndexOf(name); return i < 0 ? 1f : seconds[i]; }
        public void Set(string name, float length)
        {
            int i = names.IndexOf(name);
            if (i < 0) { names.Add(name); seconds.Add(length); } else seconds[i] = length;
        }
    }
}
