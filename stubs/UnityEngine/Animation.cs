// Stand-in for the Unity engine (animation): lets the game's code run here; not the real Unity engine.
// Nothing is animated: Animator remembers the state that was played, set or triggered, and calls
// the state machine behaviours of that state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states;

        public AnimationState this[string name]
        {
            get
            {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void CrossFade(string name) { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        string state;
        float stateStart;
        // The controller's state machine behaviours and their states, as the controller asset holds them.
        List<string> behaviourStates = new List<string>();
        List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public void AddBehaviour(string stateName, StateMachineBehaviour behaviour) { behaviourStates.Add(stateName); behaviours.Add(behaviour); }

        void Enter(string name)
        {
            ForState(b => b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0));
            state = name; stateStart = Time.time;
            ForState(b => b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0));
        }

        void Update() { ForState(b => { b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0); b.OnStateMove(this, GetCurrentAnimatorStateInfo(0), 0); }); }

        void ForState(System.Action<StateMachineBehaviour> call)
        {
            for (int i = 0; i < behaviours.Count; i++) if (behaviourStates[i] == state) call(behaviours[i]);
        }

        // A trigger or a bool set to true is taken as entering the state of that name.
        public void SetTrigger(string name) { Enter(name); }
        public void SetBool(string name, bool value) { if (value) Enter(name); }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { Enter(stateName); }
        public bool IsInTransition(int layerIndex) => false;

        // normalizedTime counts seconds in the state over a length of 1 s.
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = state == null ? 0f : Time.time - stateStart };
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
