// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, Animator and their types (state only, nothing moves).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>What an animation does at its end.</summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    /// <summary>How an animation is blended with others.</summary>
    public enum AnimationBlendMode
    {
        Blend = 0,
        Additive = 1
    }

    /// <summary>An animation clip: a length and a frame rate (a blank clip lasts 0 seconds).</summary>
    public sealed class AnimationClip : Object
    {
        public float length { get; set; }

        public float frameRate { get; set; } = 60f;
    }

    /// <summary>One clip's playback in an Animation: time runs from when it was played, scaled by speed.</summary>
    public sealed class AnimationState
    {
        private float startTime;
        private float startOffset;
        private float speedValue = 1f;

        internal AnimationState(AnimationClip clip)
        {
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }

        public string name { get { return clip.name; } }

        public bool enabled { get; set; }

        public float weight { get; set; } = 1f;

        public int layer { get; set; }

        public WrapMode wrapMode { get; set; }

        public AnimationBlendMode blendMode { get; set; }

        public float length { get { return clip.length; } }

        public float speed
        {
            get { return speedValue; }
            set
            {
                float now = time;
                speedValue = value;
                time = now;
            }
        }

        public float time
        {
            get { return enabled ? startOffset + (Time.time - startTime) * speedValue : startOffset; }
            set
            {
                startOffset = value;
                startTime = Time.time;
            }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : (enabled ? 0f : 1f); }
            set { time = value * length; }
        }

        public float normalizedSpeed
        {
            get { return length > 0f ? speedValue / length : speedValue; }
            set { speed = value * length; }
        }

        internal bool IsRunning(WrapMode animationWrap)
        {
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : animationWrap;
            if (!enabled)
            {
                return false;
            }
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
            {
                return true;
            }
            float t = time;
            return speedValue >= 0f ? t < length : t > 0f;
        }
    }

    /// <summary>
    /// Legacy animation: clips by name, played in simulated time (a clip asked for by a name it lacks is
    /// added blank); nothing moves.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        private AnimationClip defaultClip;

        public WrapMode wrapMode { get; set; }

        /// <summary>The default clip (a blank one named after the object when none is set).</summary>
        public AnimationClip clip
        {
            get { return defaultClip ?? (defaultClip = new AnimationClip { name = name }); }
            set { defaultClip = value; }
        }

        public bool isPlaying
        {
            get { return states.Any(s => s.IsRunning(wrapMode)); }
        }

        public AnimationState this[string name]
        {
            get { return State(name); }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == name);
            return state != null && state.IsRunning(wrapMode);
        }

        public bool Play()
        {
            return Play(clip.name);
        }

        /// <summary>Plays the clip from its start, stopping the others.</summary>
        public bool Play(string animation)
        {
            foreach (AnimationState other in states)
            {
                other.enabled = false;
            }
            AnimationState state = State(animation);
            state.enabled = true;
            state.time = state.speed >= 0f ? 0f : state.length;
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>Plays the clip alongside the others.</summary>
        public void Blend(string animation)
        {
            AnimationState state = State(animation);
            if (!state.enabled)
            {
                state.enabled = true;
                state.time = 0f;
            }
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == name);
            if (state != null)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in states)
            {
                state.time = 0f;
            }
        }

        /// <summary>Applies the current times to the object: nothing moves.</summary>
        public void Sample()
        {
        }

        /// <summary>Puts the default clip at the normalized time and applies it.</summary>
        public void Sample(float normalizedTime)
        {
            Sample(clip.name, normalizedTime);
        }

        /// <summary>Puts the clip at the normalized time and applies it.</summary>
        public void Sample(string animation, float normalizedTime)
        {
            State(animation).normalizedTime = normalizedTime;
            Sample();
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        private AnimationState State(string name)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == name);
            if (state == null)
            {
                AnimationClip stateClip = defaultClip != null && defaultClip.name == name ? defaultClip : new AnimationClip { name = name };
                state = new AnimationState(stateClip);
                states.Add(state);
            }
            return state;
        }
    }

    /// <summary>The state an Animator layer is in.</summary>
    public struct AnimatorStateInfo
    {
        private readonly int nameHash;

        internal AnimatorStateInfo(int nameHash, float normalizedTime)
        {
            this.nameHash = nameHash;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; private set; }

        public bool IsName(string name)
        {
            return Animator.StringToHash(name) == nameHash;
        }
    }

    /// <summary>
    /// The mecanim animator: keeps its parameters and layer weights as set; its controller has no state
    /// machine, so no state changes and nothing moves.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameterValues = new Dictionary<int, object>();
        private readonly List<string> layers = new List<string> { "Base Layer" };
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public float speed { get; set; } = 1f;

        /// <summary>The controller asset; missing art is a blank controller with no parameters.</summary>
        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        /// <summary>The parameters that the controller declares.</summary>
        public AnimatorControllerParameter[] parameters
        {
            get { return runtimeAnimatorController == null ? new AnimatorControllerParameter[0] : runtimeAnimatorController.parameters.ToArray(); }
        }

        /// <summary>A name's hash (CRC-32 of its UTF-8 bytes).</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return (int)(crc ^ 0xFFFFFFFF);
        }

        public void SetBool(string name, bool value)
        {
            parameterValues[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return parameterValues.TryGetValue(StringToHash(name), out value) && value is bool && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            parameterValues[StringToHash(name)] = value;
        }

        public void SetFloat(int id, float value)
        {
            parameterValues[id] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            object value;
            return parameterValues.TryGetValue(id, out value) && value is float ? (float)value : 0f;
        }

        /// <summary>Sets the trigger; with no controller, no transition consumes it.</summary>
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            parameterValues[id] = true;
        }

        /// <summary>The layer's index (a layer the controller would hold is numbered when first asked for).</summary>
        public int GetLayerIndex(string layerName)
        {
            int index = layers.IndexOf(layerName);
            if (index < 0)
            {
                layers.Add(layerName);
                index = layers.Count - 1;
            }
            return index;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(StringToHash(string.Empty), 0f);
        }

        /// <summary>Resets the animator's bindings (it has none).</summary>
        public void Rebind()
        {
        }

        /// <summary>Evaluates the controller for the time step (it has none).</summary>
        public void Update(float deltaTime)
        {
        }
    }

    /// <summary>A script on a state of an animator's state machine.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// An animator controller asset: its name and the parameters that it declares.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
    }

    /// <summary>
    /// A controller that plays another controller's states with some clips replaced by name.
    /// </summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        private readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController(RuntimeAnimatorController controller)
        {
            runtimeAnimatorController = controller;
            if (controller != null)
            {
                parameters.AddRange(controller.parameters);
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip clip;
                return overrides.TryGetValue(name, out clip) ? clip : null;
            }
            set { overrides[name] = value; }
        }
    }

    /// <summary>
    /// One parameter of an animator controller.
    /// </summary>
    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }
}
