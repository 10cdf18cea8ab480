// Stand-in for iTween: moves, rotates, scales, shakes, tweens values and fades the camera over frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens driven by Hashtable arguments (keys in any case): each call adds an iTween component to the
/// target that, after "delay", runs for "time" seconds (or the time that "speed" gives over the distance),
/// eased by "easetype", on scaled time unless "ignoretimescale". A move goes to "position" or along a
/// "path" (a smooth curve through its points, turning the object along it when "orienttopath"); "islocal"
/// works in the parent's space. The callbacks "onstart", "onupdate" and "oncomplete" are sent by
/// SendMessage to their "...target" object (the tweened object by default) with their "...params" (a
/// value tween sends its value to "onupdate"). A finished or stopped tween removes its component.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad,
        easeOutQuad,
        easeOutSine,
        easeInOutSine,
        easeInExpo,
        easeOutExpo,
        easeInOutExpo,
        linear,
    }

    /// <summary>The defaults of the camera fade.</summary>
    public static class Defaults
    {
        public static int cameraFadeDepth = 999999;
    }

    private enum Kind
    {
        Move,
        MovePath,
        Rotate,
        Scale,
        Value,
        Shake,
        CameraFade,
    }

    private static readonly List<iTween> running = new List<iTween>();

    private static GameObject cameraFade;
    private static float cameraFadeAlpha;

    private Kind kind;
    private Hashtable args;
    private string tweenName;
    private float duration;
    private float delayLeft;
    private EaseType easeType;
    private bool isLocal;
    private bool ignoreTimeScale;
    private bool started;
    private float runningTime;
    private object fromValue;
    private object toValue;
    private Vector3[] path;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            hash.Add(args[i], args[i + 1]);
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    /// <summary>Moves to "position" (a Vector3 or a Transform's) or along "path" (Vector3[] or Transform[]).</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, ContainsKeyIgnoreCase(args, "path") ? Kind.MovePath : Kind.Move);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        RotateTo(target, Hash("rotation", rotation, "time", time));
    }

    /// <summary>Turns to "rotation" (Euler angles or a Transform's rotation).</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    /// <summary>Scales to "scale" (a Vector3 or a Transform's local scale).</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    /// <summary>Tweens the number "from" to "to", sending each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    /// <summary>Shakes the object by up to "amount" (or "x", "y", "z"), less and less, then puts it back.</summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Shake);
    }

    /// <summary>Adds the camera fade overlay (once), transparent, at the depth; returns its object.</summary>
    public static GameObject CameraFadeAdd(Texture2D texture, int depth)
    {
        if (cameraFade == null)
        {
            cameraFade = new GameObject("iTween Camera Fade");
            cameraFadeAlpha = 0f;
        }
        return cameraFade;
    }

    /// <summary>Fades the overlay's alpha to "amount" (0 clear, 1 covering).</summary>
    public static void CameraFadeTo(Hashtable args)
    {
        if (cameraFade != null)
        {
            Launch(cameraFade, args, Kind.CameraFade);
        }
        else
        {
            Debug.LogError("iTween Error: You must first add a camera fade object with CameraFadeAdd() before atttempting to use camera fading.");
        }
    }

    /// <summary>Stops every running tween of that name.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween.tweenName == name)
            {
                tween.Stop();
            }
        }
    }

    /// <summary>Stops the tweens of that name on the object.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.tweenName == name)
            {
                tween.Stop();
            }
        }
    }

    /// <summary>The length of the smooth curve through the points.</summary>
    public static float PathLength(Vector3[] path)
    {
        Vector3[] controls = PathControlPoints(path);
        int steps = path.Length * 20;
        float length = 0f;
        Vector3 previous = Interpolate(controls, 0f);
        for (int i = 1; i <= steps; ++i)
        {
            Vector3 point = Interpolate(controls, (float)i / steps);
            length += Vector3.Distance(previous, point);
            previous = point;
        }
        return length;
    }

    /// <summary>The point at the fraction (0 to 1) of the smooth curve through the points.</summary>
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        return Interpolate(PathControlPoints(path), percent);
    }

    protected virtual void Awake()
    {
        running.Add(this);
    }

    protected virtual void OnDestroy()
    {
        running.Remove(this);
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= delta;
            if (delayLeft > 0f)
            {
                return;
            }
            delta = -delayLeft;
        }
        if (!started)
        {
            Begin();
            delta = 0f;
        }
        runningTime += delta;
        float percent = duration > 0f ? Mathf.Clamp01(runningTime / duration) : 1f;
        Apply(percent);
        SendCallback("onupdate", kind == Kind.Value ? CurrentValue(percent) : null);
        if (percent >= 1f)
        {
            if (kind == Kind.Shake)
            {
                SetPosition((Vector3)fromValue);
            }
            SendCallback("oncomplete", null);
            Stop();
        }
    }

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (target == null)
        {
            return;
        }
        Hashtable cleaned = CleanArgs(args);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = cleaned;
        tween.tweenName = cleaned.ContainsKey("name") ? (string)cleaned["name"] : null;
        tween.delayLeft = cleaned.ContainsKey("delay") ? Convert.ToSingle(cleaned["delay"]) : 0f;
        tween.isLocal = cleaned.ContainsKey("islocal") && (bool)cleaned["islocal"];
        tween.ignoreTimeScale = cleaned.ContainsKey("ignoretimescale") && (bool)cleaned["ignoretimescale"];
        tween.easeType = EaseType.easeOutExpo;
        if (cleaned.ContainsKey("easetype"))
        {
            object ease = cleaned["easetype"];
            tween.easeType = ease is EaseType ? (EaseType)ease : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
    }

    /// <summary>The arguments with lower-case keys; ints and doubles become floats.</summary>
    private static Hashtable CleanArgs(Hashtable args)
    {
        var cleaned = new Hashtable(args.Count);
        foreach (DictionaryEntry entry in args)
        {
            object value = entry.Value;
            if (value is int || value is double)
            {
                value = Convert.ToSingle(value);
            }
            cleaned[entry.Key.ToString().ToLowerInvariant()] = value;
        }
        return cleaned;
    }

    private static bool ContainsKeyIgnoreCase(Hashtable args, string key)
    {
        foreach (object k in args.Keys)
        {
            if (string.Equals(k.ToString(), key, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Reads where the tween starts and ends, now that it starts, and calls onstart.</summary>
    private void Begin()
    {
        started = true;
        switch (kind)
        {
            case Kind.Move:
                fromValue = GetPosition();
                toValue = ReadVector("position", GetPosition(), false);
                break;
            case Kind.MovePath:
                path = BuildPath();
                break;
            case Kind.Rotate:
                fromValue = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                toValue = ReadVector("rotation", (Vector3)fromValue, true);
                break;
            case Kind.Scale:
                fromValue = transform.localScale;
                toValue = ReadVector("scale", transform.localScale, false);
                break;
            case Kind.Value:
                fromValue = args["from"];
                toValue = args["to"];
                break;
            case Kind.Shake:
                fromValue = GetPosition();
                toValue = ReadVector("amount", Vector3.zero, false);
                break;
            case Kind.CameraFade:
                fromValue = cameraFadeAlpha;
                toValue = args.ContainsKey("amount") ? Convert.ToSingle(args["amount"]) : 0f;
                break;
        }
        duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        if (!args.ContainsKey("time") && args.ContainsKey("speed"))
        {
            float speed = Convert.ToSingle(args["speed"]);
            duration = speed > 0f ? Distance() / speed : 0f;
        }
        SendCallback("onstart", null);
    }

    private float Distance()
    {
        switch (kind)
        {
            case Kind.MovePath:
                return PathLength(path);
            case Kind.Move:
            case Kind.Scale:
                return Vector3.Distance((Vector3)fromValue, (Vector3)toValue);
            default:
                return 0f;
        }
    }

    /// <summary>The Vector3 of the key (or of its Transform), with "x", "y", "z" overriding its parts.</summary>
    private Vector3 ReadVector(string key, Vector3 fallback, bool rotation)
    {
        Vector3 result = fallback;
        if (args.ContainsKey(key))
        {
            object value = args[key];
            var t = value as Transform;
            if (t != null)
            {
                result = rotation ? (isLocal ? t.localEulerAngles : t.eulerAngles)
                    : key == "scale" ? t.localScale : (isLocal ? t.localPosition : t.position);
            }
            else if (value is Vector3)
            {
                result = (Vector3)value;
            }
        }
        if (args.ContainsKey("x"))
        {
            result.x = Convert.ToSingle(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            result.y = Convert.ToSingle(args["y"]);
        }
        if (args.ContainsKey("z"))
        {
            result.z = Convert.ToSingle(args["z"]);
        }
        return result;
    }

    /// <summary>The path's points, from the object's position first unless "movetopath" is false.</summary>
    private Vector3[] BuildPath()
    {
        object value = args["path"];
        var points = new List<Vector3>();
        var vectors = value as Vector3[];
        if (vectors != null)
        {
            points.AddRange(vectors);
        }
        else
        {
            foreach (Transform t in (Transform[])value)
            {
                points.Add(isLocal ? t.localPosition : t.position);
            }
        }
        bool moveToPath = !args.ContainsKey("movetopath") || (bool)args["movetopath"];
        if (moveToPath && (points.Count == 0 || points[0] != GetPosition()))
        {
            points.Insert(0, GetPosition());
        }
        return points.ToArray();
    }

    private void Apply(float percent)
    {
        float eased = Ease(easeType, percent);
        switch (kind)
        {
            case Kind.Move:
                SetPosition(Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, eased));
                break;
            case Kind.MovePath:
                Vector3[] controls = PathControlPoints(path);
                SetPosition(Interpolate(controls, eased));
                if (args.ContainsKey("orienttopath") && (bool)args["orienttopath"])
                {
                    Vector3 ahead = Interpolate(controls, Mathf.Min(eased + 0.05f, 1f));
                    Vector3 here = Interpolate(controls, eased);
                    if ((ahead - here).sqrMagnitude > 0.000001f)
                    {
                        Vector3 lookAt = isLocal && transform.parent != null ? transform.parent.TransformPoint(ahead) : ahead;
                        transform.LookAt(lookAt);
                    }
                }
                break;
            case Kind.Rotate:
                Quaternion rotation = Quaternion.Slerp(
                    Quaternion.Euler((Vector3)fromValue), Quaternion.Euler((Vector3)toValue), eased);
                if (isLocal)
                {
                    transform.localRotation = rotation;
                }
                else
                {
                    transform.rotation = rotation;
                }
                break;
            case Kind.Scale:
                transform.localScale = Vector3.Lerp((Vector3)fromValue, (Vector3)toValue, eased);
                break;
            case Kind.Shake:
                Vector3 amount = (Vector3)toValue * (1f - percent);
                SetPosition((Vector3)fromValue + new Vector3(
                    UnityEngine.Random.Range(-amount.x, amount.x),
                    UnityEngine.Random.Range(-amount.y, amount.y),
                    UnityEngine.Random.Range(-amount.z, amount.z)));
                break;
            case Kind.CameraFade:
                cameraFadeAlpha = Mathf.Lerp((float)fromValue, (float)toValue, eased);
                break;
        }
    }

    /// <summary>The value tween's value at the fraction.</summary>
    private object CurrentValue(float percent)
    {
        return Mathf.Lerp(Convert.ToSingle(fromValue), Convert.ToSingle(toValue), Ease(easeType, percent));
    }

    private Vector3 GetPosition()
    {
        return isLocal ? transform.localPosition : transform.position;
    }

    private void SetPosition(Vector3 position)
    {
        if (isLocal)
        {
            transform.localPosition = position;
        }
        else
        {
            transform.position = position;
        }
    }

    /// <summary>Sends the callback named by the key to its target, with the value or else its params.</summary>
    private void SendCallback(string key, object value)
    {
        if (!args.ContainsKey(key))
        {
            return;
        }
        var method = args[key] as string;
        if (string.IsNullOrEmpty(method))
        {
            return;
        }
        var target = args.ContainsKey(key + "target") ? args[key + "target"] as GameObject : gameObject;
        if (target == null)
        {
            return;
        }
        object parameter = value ?? (args.ContainsKey(key + "params") ? args[key + "params"] : null);
        if (parameter != null)
        {
            target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Stop()
    {
        running.Remove(this);
        enabled = false;
        Destroy(this);
    }

    /// <summary>The path's points with one more at each end, continuing its first and last steps.</summary>
    private static Vector3[] PathControlPoints(Vector3[] path)
    {
        var controls = new Vector3[path.Length + 2];
        Array.Copy(path, 0, controls, 1, path.Length);
        controls[0] = path.Length > 1 ? path[0] + (path[0] - path[1]) : path[0];
        int last = path.Length - 1;
        controls[controls.Length - 1] = path.Length > 1 ? path[last] + (path[last] - path[last - 1]) : path[last];
        return controls;
    }

    /// <summary>The point at t (0 to 1) of the Catmull-Rom curve through the inner control points.</summary>
    private static Vector3 Interpolate(Vector3[] controls, float t)
    {
        int sections = controls.Length - 3;
        if (sections < 1)
        {
            return controls[1];
        }
        t = Mathf.Clamp01(t);
        int current = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - current;
        Vector3 a = controls[current];
        Vector3 b = controls[current + 1];
        Vector3 c = controls[current + 2];
        Vector3 d = controls[current + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
            + (2f * a - 5f * b + 4f * c - d) * (u * u)
            + (-a + c) * u
            + 2f * b);
    }

    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInQuad:
                return t * t;
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeOutSine:
                return Mathf.Sin(t * Mathf.PI * 0.5f);
            case EaseType.easeInOutSine:
                return 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI);
            case EaseType.easeInExpo:
                return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            default:
                return t;
        }
    }
}
