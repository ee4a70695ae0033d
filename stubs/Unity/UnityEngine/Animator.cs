// Stand-in for the Unity engine: Animator (bools kept, Play records the state; its time runs 1.0 per second and a
// played state's clip ends at 1.0, back to the state it was played over, whose time ran on meanwhile; bools move a
// state only through a controller's transitions, which the host gives the prefabs whose art has them).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string m_Name;
        private readonly float m_Time;

        internal AnimatorStateInfo(string name, float time)
        {
            m_Name = name;
            m_Time = time;
        }

        public float normalizedTime { get { return m_Time; } }

        public bool IsName(string name)
        {
            if (name == m_Name) return true;
            int dot = name != null ? name.LastIndexOf('.') : -1;
            return dot >= 0 && name.Substring(dot + 1) == m_Name;
        }
    }

    // A controller's transitions: a bool set true moves the animator to the state it names.
    public class RuntimeAnimatorController : Object
    {
        public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private string m_State = "";
        private double m_StateStart = Time.s_Time;
        // While a played state runs: the state its clip's end goes back to, and when that one started.
        private string m_Back;
        private double m_BackStart;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
            if (value && runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue(name, out string to) && to != CurrentState())
            {
                Play(to);
                m_Back = null;
            }
        }

        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out bool v) && v; }

        public void Play(string stateName)
        {
            if (m_Back == null)
            {
                m_Back = m_State;
                m_BackStart = m_StateStart;
            }
            m_State = stateName ?? "";
            m_StateStart = Time.s_Time;
        }

        // Every layer reports the same state.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(CurrentState(), (float)(Time.s_Time - m_StateStart));
        }

        private string CurrentState()
        {
            if (m_Back != null && Time.s_Time - m_StateStart >= 1.0)
            {
                m_State = m_Back;
                m_StateStart = m_BackStart;
                m_Back = null;
            }
            return m_State;
        }
    }
}
