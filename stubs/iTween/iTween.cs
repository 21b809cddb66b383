// Stand-in for the iTween tweening library: MoveTo / ScaleTo / ScaleFrom. Each tween is an iTween
// component on the target that interpolates every Update by Time.deltaTime (after an optional
// delay, with easing and looping) and at the end sends "oncomplete" by name to
// "oncompletetarget" (default: the target) with "oncompleteparams". Argument keys are
// case-insensitive, as in iTween.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Launch lowercases the argument keys, destroys any running tween of the same kind on the target
/// and adds a fresh component. That component's Update waits out the delay, then takes the current
/// value as the start and eases toward the goal. At the end it stops, restarts or reverses
/// according to the loop type, and sends the completion message after every pass.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
        easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    public bool isRunning;

    private string kind;            // "move" or "scale"
    private Hashtable args;
    private float time = 1f, delay, elapsed;
    private EaseType easeType = EaseType.easeOutExpo;
    private LoopType loopType = LoopType.none;
    private Vector3 from, to;
    private bool started, reverse;

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Hashtable args = new Hashtable();
        args.Add("scale", scale);
        args.Add("time", time);
        ScaleTo(target, args);
    }

    /// Sets the scale given at once and tweens back to the current one.
    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = scale;
        ScaleTo(target, original, time);
    }

    private static void Launch(GameObject target, string kind, Hashtable source)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry e in source) args[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A new tween of the same kind replaces a running one.
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.kind == kind) { old.isRunning = false; Destroy(old); }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        tween.easeType = ParseEnum(args["easetype"], EaseType.easeOutExpo);
        tween.loopType = ParseEnum(args["looptype"], LoopType.none);
        tween.isRunning = true;
    }

    private static T ParseEnum<T>(object value, T fallback) where T : struct
    {
        if (value is T typed) return typed;
        T parsed;
        if (value != null && Enum.TryParse(value.ToString(), true, out parsed)) return parsed;
        return fallback;
    }

    void Update()
    {
        if (!isRunning) return;
        if (!started)
        {
            if (delay > 0f) { delay -= Time.deltaTime; return; }
            started = true;
            from = kind == "move" ? transform.position : transform.localScale;
            // Only the "position" or "scale" key is read, either as a Vector3 or as a Transform.
            // Keys that iTween honours, such as speed, islocal or x/y/z, are ignored here, and a
            // missing goal leaves the object where it is.
            object goal = args[kind == "move" ? "position" : "scale"];
            if (goal is Transform t) to = kind == "move" ? t.position : t.localScale;
            else to = goal != null ? (Vector3)goal : from;
        }
        elapsed += Time.deltaTime;
        float percent = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(reverse ? 1f - percent : percent);
        if (percent < 1f) return;

        if (loopType == LoopType.none) { isRunning = false; Destroy(this); }
        else if (loopType == LoopType.loop) { elapsed = 0f; Apply(0f); }
        else { elapsed = 0f; reverse = !reverse; }
        Complete();
    }

    private void Apply(float percent)
    {
        float k = Ease(easeType, percent);
        Vector3 value = from + (to - from) * k;
        if (kind == "move") transform.position = value;
        else transform.localScale = value;
    }

    private void Complete()
    {
        string method = args["oncomplete"] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject receiver = args["oncompletetarget"] as GameObject;
        if (receiver == null) receiver = gameObject;
        receiver.SendMessage(method, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    // ---- easing: each family's "in" curve; "out" and "inOut" are derived from it ----

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.spring:
                t = Mathf.Clamp01(t);
                return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case EaseType.punch: return Mathf.Sin(t * Mathf.PI);
        }
        string name = type.ToString();
        Func<float, float> easeIn = EaseIn(name.Substring(name.StartsWith("easeInOut") ? 9 : name.StartsWith("easeOut") ? 7 : 6));
        if (name.StartsWith("easeInOut"))
            return t < 0.5f ? easeIn(2f * t) / 2f : 1f - easeIn(2f - 2f * t) / 2f;
        if (name.StartsWith("easeOut")) return 1f - easeIn(1f - t);
        return easeIn(t);
    }

    private static Func<float, float> EaseIn(string family)
    {
        switch (family)
        {
            case "Quad": return t => t * t;
            case "Cubic": return t => t * t * t;
            case "Quart": return t => t * t * t * t;
            case "Quint": return t => t * t * t * t * t;
            case "Sine": return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "Expo": return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "Circ": return t => 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
            case "Back": return t => t * t * (2.70158f * t - 1.70158f);
            case "Elastic": return t => t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            case "Bounce": return t => 1f - BounceOut(1f - t);
        }
        return t => t;
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
