// Stand-in for the Unity engine (animation): lets the game's code run here; not the real Unity engine.
// Nothing is animated: Animation and Animator remember what was played, set or triggered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; internal set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states;
        string playing;

        public AnimationState this[string name]
        {
            get
            {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public bool isPlaying => playing != null;
        public bool IsPlaying(string name) => playing == name;
        public bool Play(string name) { playing = name; return true; }
        public void CrossFade(string name) { playing = name; }
        public void Stop() { playing = null; }
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        public float length => 1f;
        public bool IsName(string stateName) => name == stateName;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters;
        string state;
        float stateStart;

        public float speed { get; set; } = 1f;

        Dictionary<string, object> Params => parameters ??= new Dictionary<string, object>();

        void Enter(string name) { state = name; stateStart = Time.time; }

        // A trigger or a bool set to true is taken as entering the state of that name.
        public void SetTrigger(string name) { Params[name] = true; Enter(name); }
        public void ResetTrigger(string name) { Params[name] = false; }
        public void SetBool(string name, bool value) { Params[name] = value; if (value) Enter(name); }
        public bool GetBool(string name) => Params.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) { Params[name] = value; }
        public float GetFloat(string name) => Params.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) { Params[name] = value; }
        public int GetInteger(string name) => Params.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Enter(stateName); }
        public bool IsInTransition(int layerIndex) => false;

        // normalizedTime counts seconds in the state (scaled by speed) over a length of 1 s.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { name = state, normalizedTime = state == null ? 0f : (Time.time - stateStart) * speed };
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
