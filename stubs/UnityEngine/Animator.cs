// Stand-in for UnityEngine.Animator: keeps its parameters and a current state. Setting a trigger, a
// bool to true or calling Play enters the state of that name, which lasts StateLength seconds and
// then returns to DefaultState. The animation events that the clips would call are fired by name
// (SendMessage) halfway through a state, from the table Events that the start gives per prefab.
// Where the controller's names differ, Transitions maps a parameter to the state it enters (an integer
// as "Name=value", a bool set false as "Name=False", from one state only as "State+Name"; "" enters
// none), Tags gives a state its tag, and a state in Hides turns its object off when it ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        internal float elapsed, stateLength;
        public bool IsName(string name) => stateName == name || stateName != null && stateName.EndsWith("." + name);
        public bool IsTag(string tag) => stateName == tag || stateTag == tag;
        public float normalizedTime => stateLength > 0 ? elapsed / stateLength : 1f;
        public float length => stateLength;
        public int shortNameHash => (stateName ?? "").GetHashCode();
        public int fullPathHash => shortNameHash;
    }

    public class Animator : MonoBehaviour
    {
        public string DefaultState = "Idle";
        public float StateLength = 0.5f;
        /// <summary>The state entered each time the object is enabled (Unity restarts the state machine then), else DefaultState.</summary>
        public string EntryState;
        /// <summary>Parameter -> the state it enters, where it is not the state of that name ("" enters none);
        /// "State+Parameter" for a transition from one state only.</summary>
        public Dictionary<string, string> Transitions = new Dictionary<string, string>();
        /// <summary>State name -> its tag, where the tag is not the state's own name.</summary>
        public Dictionary<string, string> Tags = new Dictionary<string, string>();
        /// <summary>State name -> animation event names fired halfway through that state.</summary>
        public Dictionary<string, string[]> Events = new Dictionary<string, string[]>();
        /// <summary>State name -> its length in seconds, where it differs from StateLength.</summary>
        public Dictionary<string, float> Lengths = new Dictionary<string, float>();
        /// <summary>States whose clip turns the object off at its end (an IsActive curve).</summary>
        public HashSet<string> Hides = new HashSet<string>();
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string state;
        [NonSerialized] float elapsed;
        [NonSerialized] bool eventsFired;
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public string CurrentState => state ?? DefaultState;
        float LengthOf(string s) => Lengths.TryGetValue(s, out var l) ? l : StateLength;
        void Enter(string s) { state = s; elapsed = 0f; eventsFired = false; }
        /// <summary>Enters the state the table names for this parameter; false when the table has none.</summary>
        bool Go(string key)
        {
            if (!Transitions.TryGetValue(CurrentState + "+" + key, out var s) && !Transitions.TryGetValue(key, out s)) return false;
            if (s.Length > 0) Enter(s);
            return true;
        }

        public void SetTrigger(string name) { parameters[name] = true; if (!Go(name)) Enter(name); }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
            if (value) { if (!Go(name)) Enter(name); }
            else if (!Go(name + "=False") && state == name) Enter(DefaultState);
        }
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) { parameters[name] = value; Go(name + "=" + value); }
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string name) => Enter(name);
        public void Play(string name, int layer) => Enter(name);
        public void Play(string name, int layer, float normalizedTime) { Enter(name); elapsed = normalizedTime * LengthOf(name); }
        public void SetLayerWeight(int layer, float weight) => layerWeights[layer] = weight;
        public float GetLayerWeight(int layer) => layerWeights.TryGetValue(layer, out var w) ? w : 0f;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateName = CurrentState, stateTag = Tags.TryGetValue(CurrentState, out var t) ? t : null, elapsed = elapsed, stateLength = LengthOf(CurrentState) };
        public void Rebind() { Enter(DefaultState); }

        void OnEnable() => Enter(EntryState ?? DefaultState);

        /// <summary>Run by the frame loop after every script's Update, before LateUpdate, as Unity evaluates Animators.</summary>
        void Evaluate()
        {
            string s = CurrentState;
            elapsed += Time.deltaTime * speed;
            float len = LengthOf(s);
            if (!eventsFired && elapsed >= len / 2f)
            {
                eventsFired = true;
                if (Events.TryGetValue(s, out var names))
                    foreach (var n in names) gameObject.SendMessage(n, null, SendMessageOptions.DontRequireReceiver);
            }
            if (state != null && state == s && state != DefaultState && elapsed >= len)
            {
                Enter(DefaultState);
                if (Hides.Contains(s)) gameObject.SetActive(false);
            }
        }
    }
}
