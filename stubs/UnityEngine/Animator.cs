// Stand-in for the Unity engine: UnityEngine.Animator (keeps its parameters; there is no state machine to run).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;

        // Test hook: the last trigger set (null before any).
        public string LastTrigger { get; private set; }
        // Test hook: whether a trigger is set and not yet reset.
        public bool IsTriggerSet(string name) => triggers.Contains(name);

        public void SetTrigger(string name) { triggers.Add(name); LastTrigger = name; }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
        public float length;
    }
}
