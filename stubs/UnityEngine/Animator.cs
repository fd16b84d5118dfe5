// Stand-in for the engine's Animator (UnityEngine): the controller asset is art, so a scene states
// only the states (with their lengths) and the bool transitions its code reads. A state's
// normalizedTime grows by deltaTime over the state's length (1 s unless the scene sets another).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineUpdate
    {
        [Serializable]
        public class Transition
        {
            /// <summary>From a state (null: from any), when every bool condition holds ("Name" or "!Name").</summary>
            public string From, To;
            public string[] When;
        }

        /// <summary>State name -> length in seconds, as the scene declares them.</summary>
        public Dictionary<string, float> StateLengths = new Dictionary<string, float>();
        public List<Transition> Transitions = new List<Transition>();
        public string DefaultState = "";
        [NonSerialized] string state;
        [NonSerialized] float time;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string CurrentState => state ?? DefaultState;

        public void Play(string stateName)
        {
            state = stateName;
            time = 0;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            TakeTransitions();
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(CurrentState, time / Length(CurrentState));

        float Length(string s) => StateLengths.TryGetValue(s, out float l) && l > 0 ? l : 1;

        void TakeTransitions()
        {
            var t = Transitions.FirstOrDefault(x => (x.From == null || x.From == CurrentState) && x.To != CurrentState && x.When.All(w => GetBool(w.TrimStart('!')) != w.StartsWith("!")));
            if (t != null) Play(t.To);
        }

        void IEngineUpdate.EngineUpdate(float deltaTime)
        {
            time += deltaTime;
            TakeTransitions();
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        public AnimatorStateInfo(string name, float normalizedTime) { this.name = name; this.normalizedTime = normalizedTime; }
        public float normalizedTime { get; }
        public bool IsName(string name) => this.name == name;
    }
}
