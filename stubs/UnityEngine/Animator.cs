// Stand-in for the Unity engine's Animator. No clip runs: it keeps its parameters (floats, ints,
// bools, triggers) and the state last played, so an animation event is called by whoever plays host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        /// <summary>The id of a parameter or state name.</summary>
        public static int StringToHash(string name)
        {
            var hash = name.GetHashCode();
            s_Names[hash] = name;
            return hash;
        }

        private AnimatorStateInfo m_State;

        public void SetFloat(string name, float value) => m_Parameters[name] = value;
        public void SetInteger(string name, int value) => m_Parameters[name] = value;
        public void SetBool(string name, bool value) => m_Parameters[name] = value;
        public void SetTrigger(string name) => m_Parameters[name] = true;
        public void ResetTrigger(string name) => m_Parameters[name] = false;
        public void SetFloat(int id, float value) => SetFloat(s_Names[id], value);
        public void SetBool(int id, bool value) => SetBool(s_Names[id], value);
        public void SetTrigger(int id) => SetTrigger(s_Names[id]);
        public void ResetTrigger(int id) => ResetTrigger(s_Names[id]);

        public float GetFloat(string name) => m_Parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public int GetInteger(string name) => m_Parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

        /// <summary>A bool's value, or whether a trigger is set and not yet used, as in the engine.</summary>
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out var v) && v is bool b && b;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) =>
            m_State = new AnimatorStateInfo(stateName, normalizedTime);

        /// <summary>The state last played and the normalised time it was played from.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_State;
    }

    public struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            m_Name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
        public bool IsName(string name) => m_Name == name;
    }
}
