// Stand-in for UnityEngine's Animator family: keeps parameters, layer weights and the state last played; no clips run and no timing is canned.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo
    {
        internal string _name;
        public float length, normalizedTime, speed;
        public bool loop;
        public bool IsName(string name) => name == _name || name == "Base Layer." + _name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        readonly Dictionary<int, float> _weights = new Dictionary<int, float>();
        readonly Dictionary<int, string> _states = new Dictionary<int, string>();

        T Get<T>(string name) => _params.TryGetValue(name, out object v) && v is T t ? t : default;
        public void SetBool(string name, bool value) => _params[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) => _params[name] = value;
        /// <summary>
        /// The damping is ignored and the value is set at once, where Unity moves it toward the
        /// value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => _params[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) => _params[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        /// <summary>
        /// No transition ever consumes a trigger here, so it stays true until ResetTrigger; in
        /// Unity a transition resets it when it fires.
        /// </summary>
        public void SetTrigger(string name) => _params[name] = true;
        public void ResetTrigger(string name) => _params[name] = false;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => _states[layer < 0 ? 0 : layer] = stateName;
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { _name = _states.TryGetValue(layer, out var s) ? s : null, speed = speed };
        public bool IsInTransition(int layer) => false;
        public void SetLayerWeight(int layer, float weight) => _weights[layer] = weight;
        public float GetLayerWeight(int layer) => _weights.TryGetValue(layer, out float w) ? w : (layer == 0 ? 1f : 0f);
    }
}
