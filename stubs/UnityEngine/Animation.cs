// Stand-in for Unity's Animator: parameters are stored, and the states the scene gives play in
// order, each for its length; a state's StateMachineBehaviours get OnStateEnter when it starts.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        sealed class State { public string name; public float length; public StateMachineBehaviour[] behaviours; }

        [SerializeField] private List<State> states = new List<State>();
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        private int current = -1;
        private float stateTime;

        /// <summary>Adds a state after the others (the scene's part).</summary>
        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, length = length, behaviours = behaviours });
        }

        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;

        private void Update()
        {
            if (states.Count == 0) return;
            stateTime += Time.deltaTime;
            if (current < 0 || (current < states.Count - 1 && stateTime >= states[current].length))
            {
                current++;
                stateTime = 0;
                foreach (StateMachineBehaviour b in states[current].behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }
}
