// Stands in for the iTween plug-in: hash-driven tweens that run as a component on the tweened GameObject.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad, easeInOutQuad, easeOutQuint, easeOutExpo, easeOutBack, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

    string kind;
    Hashtable args;
    float time;
    string ease;
    LoopType loopType;
    bool isLocal;
    bool ignoreTimeScale;
    string onUpdate;
    bool started;
    bool stopped;
    float elapsed;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        // An odd trailing item is dropped silently here, while iTween logs an error and returns
        // null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

    // Jumps to the given scale and tweens back to the current one.
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Hashtable hash = Normalize(args);
        Vector3 original = target.transform.localScale;
        target.transform.localScale = ToScale(hash["scale"], original);
        hash["scale"] = original;
        Launch(target, hash, "scale");
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Kill();
    }

    static Hashtable Normalize(Hashtable args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry entry in args) hash[entry.Key.ToString()] = entry.Value;
        return hash;
    }

    static float Number(Hashtable hash, string key, float fallback)
    {
        return hash.Contains(key) ? Convert.ToSingle(hash[key]) : fallback;
    }

    static Vector3 ToScale(object value, Vector3 fallback)
    {
        if (value is Vector3) return (Vector3)value;
        if (value == null) return fallback;
        float f = Convert.ToSingle(value);
        return new Vector3(f, f, f);
    }

    // A new tween replaces a running one of the same kind on the same object.
    static void Launch(GameObject target, Hashtable args, string kind)
    {
        // Keys not read below, such as delay, speed, oncomplete and onupdatetarget, are ignored in
        // this stub, while iTween honours them.
        Hashtable hash = Normalize(args);
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind) old.Kill();
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = hash;
        tween.time = Number(hash, "time", 1f);
        string ease = hash.Contains("easetype") ? hash["easetype"].ToString() : "easeOutExpo";
        tween.ease = ease.StartsWith("ease", StringComparison.OrdinalIgnoreCase) ? ease.Substring(4) : ease;
        tween.loopType = hash.Contains("looptype") ? (LoopType)Enum.Parse(typeof(LoopType), hash["looptype"].ToString(), true) : LoopType.none;
        tween.isLocal = hash.Contains("islocal") && Convert.ToBoolean(hash["islocal"]);
        tween.ignoreTimeScale = hash.Contains("ignoretimescale") && Convert.ToBoolean(hash["ignoretimescale"]);
        tween.onUpdate = hash.Contains("onupdate") ? hash["onupdate"].ToString() : null;
    }

    void Kill()
    {
        stopped = true;
        Destroy(this);
    }

    /// <summary>
    /// Only the x, y and z keys are read, while iTween also takes a whole target under position,
    /// rotation or amount.
    /// </summary>
    Vector3 Axes(Vector3 current)
    {
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    // Start values are taken on the first frame the tween runs.
    void Begin()
    {
        Transform t = transform;
        switch (kind)
        {
            case "move":
                from = isLocal ? t.localPosition : t.position;
                to = Axes(from);
                break;
            case "scale":
                from = t.localScale;
                to = args.Contains("scale") ? ToScale(args["scale"], from) : Axes(from);
                break;
            case "rotate":
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                to = Axes(from);
                break;
            case "shake":
                from = isLocal ? t.localPosition : t.position;
                to = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
                break;
            case "value":
                // Only numbers are tweened here, while iTween's ValueTo also tweens Vector2,
                // Vector3, Color and Rect values.
                from = new Vector3(Number(args, "from", 0f), 0f, 0f);
                to = new Vector3(Number(args, "to", 0f), 0f, 0f);
                break;
        }
    }

    void Update()
    {
        if (stopped) return;
        if (!started)
        {
            Begin();
            started = true;
        }
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        bool done = loopType == LoopType.none && elapsed >= time;
        float p = done || time <= 0f ? 1f : elapsed / time;
        if (loopType == LoopType.loop) p -= Mathf.Floor(p);
        else if (loopType == LoopType.pingPong)
        {
            p %= 2f;
            if (p > 1f) p = 2f - p;
        }
        Apply(p);
        if (done) Kill();
    }

    void Apply(float p)
    {
        Transform t = transform;
        if (kind == "shake")
        {
            // A random offset within the amplitude that shrinks to nothing, ending at the start.
            float decay = 1f - p;
            Vector3 offset = p >= 1f ? Vector3.zero : new Vector3(
                UnityEngine.Random.Range(-to.x, to.x) * decay,
                UnityEngine.Random.Range(-to.y, to.y) * decay,
                UnityEngine.Random.Range(-to.z, to.z) * decay);
            if (isLocal) t.localPosition = from + offset;
            else t.position = from + offset;
            return;
        }
        Vector3 value = from + (to - from) * TweenEasing.Evaluate(ease, p);
        switch (kind)
        {
            case "move":
                if (isLocal) t.localPosition = value;
                else t.position = value;
                break;
            case "scale":
                t.localScale = value;
                break;
            case "rotate":
                if (isLocal) t.localEulerAngles = value;
                else t.eulerAngles = value;
                break;
            case "value":
                if (onUpdate != null) gameObject.SendMessage(onUpdate, value.x);
                break;
        }
    }
}
