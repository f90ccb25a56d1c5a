// Stand-in for the iTween tween library (global namespace): each tween is an iTween component on its
// target that moves the value towards the goal every frame for "time" seconds (after "delay"), sets
// the goal exactly at the end and sends "onupdate"/"oncomplete" by method name, like the library.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only four of the library's ease types exist here; the library also has others, such as
    /// spring and easeOutBounce.
    /// </summary>
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeInOutQuad,
        easeOutExpo
    }

    /// <summary>
    /// The library also has pingPong, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        none,
        loop
    }

    private string kind;
    private Hashtable args;
    private float duration;
    private float delay;
    private EaseType ease;
    private LoopType loopType;
    private bool begun;
    private bool finished;
    private float elapsed;

    private object fromValue;
    private object toValue;
    private Vector3[] path;
    private bool isLocal;
    private bool worldSpace;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: the arguments must be key and value pairs.");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scaleto", args);
    public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, "scaleby", args);
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "moveto", args);
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, "moveby", args);
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, "rotateby", args);
    public static void ShakePosition(GameObject target, Hashtable args) => Launch(target, "shakeposition", args);

    // Stops every tween on the target at once, without their callbacks.
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Dispose();
        }
    }

    private static void Launch(GameObject target, string kind, Hashtable args)
    {
        if (target == null || args == null)
        {
            return;
        }
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // A new transform tween of the same kind replaces the one still running, as the library does.
        if (kind != "value")
        {
            foreach (iTween old in target.GetComponents<iTween>())
            {
                if (old.kind == kind)
                {
                    old.Dispose();
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = clean;
        // Only "time" sets the length here. The library's "speed" key is ignored, and so is
        // "ignoretimescale", because Update always steps by Time.deltaTime.
        tween.duration = tween.GetFloat("time", 1f);
        tween.delay = tween.GetFloat("delay", 0f);
        tween.ease = ParseEase(clean["easetype"]);
        tween.loopType = clean["looptype"] is LoopType lt ? lt : ParseLoop(clean["looptype"]);
        tween.isLocal = clean["islocal"] is bool local && local;
        tween.worldSpace = string.Equals(clean["space"]?.ToString(), "world", StringComparison.OrdinalIgnoreCase);
    }

    private void Update()
    {
        if (finished || args == null)
        {
            return;
        }
        if (!begun)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            Begin();
        }
        else
        {
            elapsed += Time.deltaTime;
        }
        float t = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
        Apply(t >= 1f ? 1f : Ease(ease, t), t);
        if (t < 1f)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            elapsed = 0f;
        }
        Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
    }

    private void Dispose()
    {
        finished = true;
        Destroy(this);
    }

    // Captures the start values when the tween begins, after its delay.
    private void Begin()
    {
        begun = true;
        elapsed = 0f;
        Transform tr = transform;
        switch (kind)
        {
            case "value":
                fromValue = args["from"];
                toValue = args["to"];
                break;
            case "scaleto":
                fromValue = tr.localScale;
                toValue = Axes(tr.localScale, "scale");
                break;
            case "scaleby":
                fromValue = tr.localScale;
                toValue = Vector3.Scale(tr.localScale, Axes(Vector3.one, "amount"));
                break;
            case "moveto":
                Vector3 start = isLocal ? tr.localPosition : tr.position;
                fromValue = start;
                if (args["path"] is Vector3[] points && points.Length > 0)
                {
                    path = new Vector3[points.Length + 1];
                    path[0] = start;
                    Array.Copy(points, 0, path, 1, points.Length);
                    toValue = points[points.Length - 1];
                }
                else if (args["path"] is Transform[] marks && marks.Length > 0)
                {
                    path = new Vector3[marks.Length + 1];
                    path[0] = start;
                    for (int i = 0; i < marks.Length; i++)
                    {
                        path[i + 1] = isLocal ? marks[i].localPosition : marks[i].position;
                    }
                    toValue = path[path.Length - 1];
                }
                else
                {
                    toValue = Axes(start, "position");
                }
                break;
            case "moveby":
                fromValue = tr.position;
                Vector3 amount = Axes(Vector3.zero, "amount");
                toValue = tr.position + (worldSpace ? amount : tr.rotation * amount);
                break;
            case "rotateby":
                fromValue = tr.rotation;
                toValue = Axes(Vector3.zero, "amount") * 360f;
                break;
            case "shakeposition":
                fromValue = isLocal ? tr.localPosition : tr.position;
                toValue = Axes(Vector3.zero, "amount");
                break;
        }
    }

    private void Apply(float k, float t)
    {
        Transform tr = transform;
        switch (kind)
        {
            case "value":
                Send("onupdate", "onupdatetarget", Interpolate(fromValue, toValue, k));
                return;
            case "scaleto":
            case "scaleby":
                tr.localScale = Vector3.LerpUnclamped((Vector3)fromValue, (Vector3)toValue, k);
                break;
            case "moveto":
                Vector3 p = path != null ? PathPoint(k) : Vector3.LerpUnclamped((Vector3)fromValue, (Vector3)toValue, k);
                if (isLocal)
                {
                    tr.localPosition = p;
                }
                else
                {
                    tr.position = p;
                }
                break;
            case "moveby":
                tr.position = Vector3.LerpUnclamped((Vector3)fromValue, (Vector3)toValue, k);
                break;
            case "rotateby":
                Vector3 euler = (Vector3)toValue * k;
                Quaternion turn = Quaternion.Euler(euler.x, euler.y, euler.z);
                tr.rotation = worldSpace ? turn * (Quaternion)fromValue : (Quaternion)fromValue * turn;
                break;
            case "shakeposition":
                Vector3 origin = (Vector3)fromValue;
                Vector3 shake = (Vector3)toValue * (1f - t);
                Vector3 offset = t >= 1f
                    ? Vector3.zero
                    : new Vector3(UnityEngine.Random.Range(-shake.x, shake.x), UnityEngine.Random.Range(-shake.y, shake.y), UnityEngine.Random.Range(-shake.z, shake.z));
                if (isLocal)
                {
                    tr.localPosition = origin + offset;
                }
                else
                {
                    tr.position = origin + offset;
                }
                break;
        }
        Send("onupdate", "onupdatetarget", args["onupdateparams"]);
    }

    // Sends the named callback to its target object (this one unless named), with its argument.
    private void Send(string nameKey, string targetKey, object value)
    {
        if (!(args[nameKey] is string method) || method.Length == 0)
        {
            return;
        }
        GameObject target = args[targetKey] as GameObject ?? gameObject;
        if (target == null)
        {
            return;
        }
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            if (value == null)
            {
                PlayerLoop.CallMessage(behaviour, method);
            }
            else
            {
                PlayerLoop.CallMessage(behaviour, method, value);
            }
        }
    }

    // The goal of a transform tween: a whole Vector3 (or Transform) under vectorKey, else the
    // single axes "x", "y", "z" over the given base.
    private Vector3 Axes(Vector3 basis, string vectorKey)
    {
        object whole = args[vectorKey];
        if (whole is Vector3 v)
        {
            return v;
        }
        if (whole is Transform t)
        {
            return vectorKey == "scale" ? t.localScale : (isLocal ? t.localPosition : t.position);
        }
        Vector3 result = basis;
        if (args.ContainsKey("x"))
        {
            result.x = GetFloat("x", 0f);
        }
        if (args.ContainsKey("y"))
        {
            result.y = GetFloat("y", 0f);
        }
        if (args.ContainsKey("z"))
        {
            result.z = GetFloat("z", 0f);
        }
        return result;
    }

    /// <summary>
    /// Moves along straight segments, each taking an equal share of k; the library instead follows
    /// a smooth curve through the points. With three segments, k = 0.5 gives position 1.5, which is
    /// halfway between path[1] and path[2].
    /// </summary>
    private Vector3 PathPoint(float k)
    {
        int segments = path.Length - 1;
        float position = Mathf.Clamp01(k) * segments;
        int index = Math.Min((int)position, segments - 1);
        return Vector3.LerpUnclamped(path[index], path[index + 1], position - index);
    }

    private float GetFloat(string key, float defaultValue)
    {
        object value = args[key];
        return value == null ? defaultValue : Convert.ToSingle(value);
    }

    private static object Interpolate(object from, object to, float k)
    {
        switch (from)
        {
            case Vector3 a:
                return Vector3.LerpUnclamped(a, (Vector3)to, k);
            case Vector2 a:
                Vector2 b = (Vector2)to;
                return new Vector2(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k);
            case Color a:
                Color c = (Color)to;
                return new Color(a.r + (c.r - a.r) * k, a.g + (c.g - a.g) * k, a.b + (c.b - a.b) * k, a.a + (c.a - a.a) * k);
            default:
                float f = Convert.ToSingle(from);
                return f + (Convert.ToSingle(to) - f) * k;
        }
    }

    private static EaseType ParseEase(object value)
    {
        if (value is EaseType e)
        {
            return e;
        }
        return value != null && Enum.TryParse(value.ToString(), out EaseType parsed) ? parsed : EaseType.easeOutExpo;
    }

    private static LoopType ParseLoop(object value)
    {
        return value != null && Enum.TryParse(value.ToString(), out LoopType parsed) ? parsed : LoopType.none;
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            default:
                return 1f - Mathf.Pow(2f, -10f * t);
        }
    }
}
