// Stand-in for Unity's animation types (UnityEngine.Animator, RuntimeAnimatorController, AnimatorOverrideController,
// Animation, AnimationState, AnimationCurve, Keyframe): they keep parameters and play state; nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// No modes are named here, unlike Unity, which defines AlwaysAnimate, CullUpdateTransforms and
    /// CullCompletely; only the default value 0 exists.
    /// </summary>
    public enum AnimatorCullingMode { }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public class Animator : Behaviour
    {
        Dictionary<string, int> ints { get { return Own<Animator, Dictionary<string, int>>.Of(this); } }
        public float speed { get; set; } = 1f;
        public AnimatorCullingMode cullingMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
    }

    public class AnimationState
    {
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        // Clips are blank placeholders, so their length is 0.
        public float length { get { return 0f; } }
    }

    // Legacy animation component: keeps one state per clip name, the playing clip and the queue.
    public class Animation : Behaviour
    {
        sealed class State
        {
            public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
            public readonly Queue<string> queued = new Queue<string>();
            public string playing;
        }
        Dictionary<string, AnimationState> states { get { return Own<Animation, State>.Of(this).states; } }
        Queue<string> queued { get { return Own<Animation, State>.Of(this).queued; } }
        string playing { get { return Own<Animation, State>.Of(this).playing; } set { Own<Animation, State>.Of(this).playing = value; } }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void Stop() { playing = null; queued.Clear(); }
        /// <summary>
        /// The clip switches at once, with no fade over time as in Unity, and the queue is left as
        /// it is.
        /// </summary>
        public void CrossFade(string animation) { _ = this[animation]; playing = animation; }
        public AnimationState PlayQueued(string animation)
        {
            // This returns the clip's own state, while Unity's PlayQueued returns a separate
            // queued copy of that state.
            AnimationState s = this[animation];
            if (playing == null) playing = animation; else queued.Enqueue(animation);
            return s;
        }
    }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        // Curves come only from serialized fields; none are authored here.
        public Keyframe[] keys = new Keyframe[0];

        // Cubic Hermite between the surrounding keys; clamped outside the key range.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            int n = keys.Length;
            if (time >= keys[n - 1].time) return keys[n - 1].value;
            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float dt = b.time - a.time, t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
            return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
                + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
        }
    }
}
