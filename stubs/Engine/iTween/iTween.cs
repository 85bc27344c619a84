// Stand-in for the iTween tweening kit: a component on the target that tweens position, scale or rotation over "time" (after "delay") and then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    public enum LoopType { none, loop, pingPong }

    public string type;
    public string method;
    public float time = 1f;
    public float delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public LoopType loopType = LoopType.none;

    [NonSerialized] Hashtable args;
    [NonSerialized] bool isLocal;
    [NonSerialized] Vector3 startValue, endValue, lastValue;
    [NonSerialized] float percentage, waited;
    [NonSerialized] bool reverse, begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0) { Debug.LogError("iTween.Hash: an odd number of arguments"); return null; }
        for (int i = 0; i < args.Length - 1; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }

    static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null || args == null) return;
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        // A newer tween of the same kind replaces the older one, as iTween's conflict check does.
        foreach (iTween old in target.GetComponents<iTween>())
            if (old != null && old.type == type) { old.enabled = false; Destroy(old); }
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.method = method;
        t.args = clean;
        // A "speed" argument is not read here, so a tween given only speed runs for the default
        // one second, while iTween derives the duration from speed and the distance to cover.
        t.time = clean.Contains("time") ? ToFloat(clean["time"]) : 1f;
        t.delay = clean.Contains("delay") ? ToFloat(clean["delay"]) : 0f;
        if (clean.Contains("easetype")) t.easeType = ParseEnum(clean["easetype"], EaseType.easeOutExpo);
        if (clean.Contains("looptype")) t.loopType = ParseEnum(clean["looptype"], LoopType.none);
        t.isLocal = clean.Contains("islocal") && Convert.ToBoolean(clean["islocal"]);
    }

    public static void Stop(GameObject target) { Stop(target, null, false); }

    public static void Stop(GameObject target, string type, bool includechildren)
    {
        if (target == null) return;
        iTween[] list = includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>();
        foreach (iTween t in list)
            if (t != null && (type == null || string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase))) Dispose(t);
    }

    static void Dispose(iTween t)
    {
        t.enabled = false;
        Destroy(t);
    }

    static float ToFloat(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }

    static T ParseEnum<T>(object o, T fallback) where T : struct
    {
        if (o is T) return (T)o;
        T v;
        return Enum.TryParse(o.ToString(), true, out v) ? v : fallback;
    }

    Vector3 Current()
    {
        if (type == "scale") return transform.localScale;
        if (type == "rotate") return isLocal ? transform.localEulerAngles : transform.eulerAngles;
        return isLocal ? transform.localPosition : transform.position;
    }

    void Apply(Vector3 v)
    {
        if (type == "scale") transform.localScale = v;
        else if (type == "rotate") { if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v; }
        else if (method == "to") { if (isLocal) transform.localPosition = v; else transform.position = v; }
        else
        {
            // MoveAdd/MoveBy move along the object's own axes by the change since the last frame.
            Vector3 step = v - lastValue;
            transform.position += transform.rotation * step;
            lastValue = v;
        }
    }

    void Begin()
    {
        begun = true;
        startValue = Current();
        Vector3 end = startValue;
        string key = type == "scale" ? "scale" : type == "rotate" ? "rotation" : method == "to" ? "position" : "amount";
        if (method != "to") { startValue = Vector3.zero; lastValue = Vector3.zero; end = Vector3.zero; }
        if (args.Contains(key))
        {
            object v = args[key];
            if (v is Transform)
            {
                Transform tr = (Transform)v;
                end = type == "scale" ? tr.localScale : type == "rotate" ? tr.eulerAngles : tr.position;
            }
            else end = (Vector3)v;
        }
        if (args.Contains("x")) end.x = ToFloat(args["x"]);
        if (args.Contains("y")) end.y = ToFloat(args["y"]);
        if (args.Contains("z")) end.z = ToFloat(args["z"]);
        endValue = end;
        CallBack("onstart");
    }

    void Update()
    {
        if (args == null) { Dispose(this); return; }
        if (!begun)
        {
            waited += Time.deltaTime;
            if (waited < delay) return;
            Begin();
            if (time <= 0f) { percentage = 1f; Complete(); return; }
            return;
        }
        // The "ignoretimescale" argument is never read, so progress always follows the scaled
        // Time.deltaTime, whereas iTween can drive a tween by real time when that argument is
        // true.
        float step = Time.deltaTime / time;
        percentage += reverse ? -step : step;
        if ((!reverse && percentage >= 1f) || (reverse && percentage <= 0f)) { Complete(); return; }
        Apply(Vector3.LerpUnclamped(startValue, endValue, Ease(easeType, percentage)));
        CallBack("onupdate");
    }

    void Complete()
    {
        percentage = percentage > 0.5f ? 1f : 0f;
        Apply(percentage >= 1f ? endValue : startValue);
        CallBack("onupdate");
        if (loopType == LoopType.none) Dispose(this);
        else if (loopType == LoopType.loop) { percentage = 0f; Apply(startValue); }
        else reverse = !reverse;
        CallBack("oncomplete");
    }

    void CallBack(string name)
    {
        if (!args.Contains(name)) return;
        string methodName = args[name] as string;
        if (methodName == null) return;
        GameObject receiver = args.Contains(name + "target") ? args[name + "target"] as GameObject : gameObject;
        if (receiver == null) receiver = gameObject;
        object param = args.Contains(name + "params") ? args[name + "params"] : null;
        receiver.SendMessage(methodName, param, SendMessageOptions.DontRequireReceiver);
    }

    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return In(t, 2);
            case EaseType.easeOutQuad: return Out(t, 2);
            case EaseType.easeInOutQuad: return InOut(t, 2);
            case EaseType.easeInCubic: return In(t, 3);
            case EaseType.easeOutCubic: return Out(t, 3);
            case EaseType.easeInOutCubic: return InOut(t, 3);
            case EaseType.easeInQuart: return In(t, 4);
            case EaseType.easeOutQuart: return Out(t, 4);
            case EaseType.easeInOutQuart: return InOut(t, 4);
            case EaseType.easeInQuint: return In(t, 5);
            case EaseType.easeOutQuint: return Out(t, 5);
            case EaseType.easeInOutQuint: return InOut(t, 5);
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo: return t < 0.5f ? Ease(EaseType.easeInExpo, t * 2f) / 2f : 0.5f + Ease(EaseType.easeOutExpo, t * 2f - 1f) / 2f;
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.easeInOutCirc: return t < 0.5f ? Ease(EaseType.easeInCirc, t * 2f) / 2f : 0.5f + Ease(EaseType.easeOutCirc, t * 2f - 1f) / 2f;
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInBounce: return 1f - Bounce(1f - t);
            case EaseType.easeInOutBounce: return t < 0.5f ? (1f - Bounce(1f - t * 2f)) / 2f : 0.5f + Bounce(t * 2f - 1f) / 2f;
            case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
            // spring shares the easeOutBack curve in this stub, while iTween computes spring with
            // a separate function of its own.
            case EaseType.easeOutBack: case EaseType.spring: { float u = t - 1f; return 1f + u * u * (2.70158f * u + 1.70158f); }
            case EaseType.easeInOutBack: return t < 0.5f ? Ease(EaseType.easeInBack, t * 2f) / 2f : 0.5f + Ease(EaseType.easeOutBack, t * 2f - 1f) / 2f;
            case EaseType.easeInElastic: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
            case EaseType.easeInOutElastic: return t < 0.5f ? Ease(EaseType.easeInElastic, t * 2f) / 2f : 0.5f + Ease(EaseType.easeOutElastic, t * 2f - 1f) / 2f;
            case EaseType.punch: return Mathf.Sin(t * Mathf.PI) * (1f - t);
        }
        return t;
    }

    static float In(float t, int p) { return Mathf.Pow(t, p); }
    static float Out(float t, int p) { return 1f - Mathf.Pow(1f - t, p); }
    static float InOut(float t, int p) { return t < 0.5f ? Mathf.Pow(2f * t, p) / 2f : 1f - Mathf.Pow(2f - 2f * t, p) / 2f; }

    static float Bounce(float t) { return UITweener.Bounce(t); }
}
