// Replacement for the iTween tweening library: written from the game's calls, not the original.
// Hash, MoveTo, ShakePosition and EaseType, driven frame by frame by the engine stand-in.

using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A tween running on a GameObject: MoveTo adds one that moves the object, ShakePosition adds one
/// that shakes it. Each advances in Update by Time.deltaTime (scaled game time, so a paused game
/// pauses it) and removes itself when done. Argument keys match in any letter case.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>Easing curves. MoveTo without "easetype" moves linearly.</summary>
    public enum EaseType
    {
        easeInOutCirc,
        linear
    }

    enum Kind
    {
        Move,
        Shake
    }

    const float DefaultTime = 1f;
    const float TimeTolerance = 0.0001f;
    const EaseType DefaultEase = EaseType.linear;

    Kind kind;
    bool isLocal;
    float duration;
    float elapsed;
    bool finished;

    // MoveTo: from, to and the curve. ShakePosition: from is the rest position, amount the reach.
    Vector3 from;
    Vector3 to;
    Vector3 amount;
    EaseType easeType;

    string onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;
    bool hasOnCompleteParams;

    /// <summary>Makes an argument table from key, value pairs: Hash("time", 1f, "islocal", true).</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key, value pairs: got an odd number of arguments.");
        }
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
        {
            string key = args[i] as string;
            if (key == null)
            {
                throw new ArgumentException("iTween.Hash: argument " + i + " should be a key name (a string).");
            }
            table[key] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves target to "position" (a Vector3; its localPosition when "islocal" is true) over "time"
    /// seconds (default 1) along "easetype" (default linear). When done the object is exactly
    /// at "position" and "oncomplete" (a method name) is sent with "oncompleteparams" to
    /// "oncompletetarget" (default target). A MoveTo already running on target is left running.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }
        if (args == null)
        {
            throw new ArgumentNullException("args");
        }
        object position;
        if (!TryGet(args, "position", out position))
        {
            throw new ArgumentException("iTween.MoveTo needs a \"position\".");
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = Kind.Move;
        tween.isLocal = GetBool(args, "islocal", false);
        tween.duration = GetFloat(args, "time", DefaultTime);
        tween.easeType = GetEase(args);
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
        tween.to = ToVector3(position, "position");

        object value;
        if (TryGet(args, "oncomplete", out value) && value != null)
        {
            tween.onComplete = value.ToString();
        }
        tween.onCompleteTarget = target;
        if (TryGet(args, "oncompletetarget", out value) && value != null)
        {
            GameObject completeTarget = value as GameObject;
            if (completeTarget == null)
            {
                throw new ArgumentException("iTween.MoveTo: \"oncompletetarget\" should be a GameObject.");
            }
            tween.onCompleteTarget = completeTarget;
        }
        if (TryGet(args, "oncompleteparams", out value))
        {
            tween.onCompleteParams = value;
            tween.hasOnCompleteParams = true;
        }
    }

    /// <summary>
    /// Shakes target for "time" seconds (default 1): each frame it is put at its rest position
    /// (localPosition when "islocal" is true) plus a random offset within +-"amount" (a Vector3) on
    /// each axis; at the end it is put back exactly at rest. A new shake of an object that is already
    /// shaking ends the old one first (back at rest), so shakes never drift the object.
    /// </summary>
    public static void ShakePosition(GameObject target, Hashtable args)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }
        if (args == null)
        {
            throw new ArgumentNullException("args");
        }
        object amountValue;
        if (!TryGet(args, "amount", out amountValue))
        {
            throw new ArgumentException("iTween.ShakePosition needs an \"amount\".");
        }
        Vector3 shakeAmount = ToVector3(amountValue, "amount");

        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running != null && running.kind == Kind.Shake && !running.finished)
            {
                running.Finish();
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = Kind.Shake;
        tween.isLocal = GetBool(args, "islocal", false);
        tween.duration = GetFloat(args, "time", DefaultTime);
        tween.amount = new Vector3(Math.Abs(shakeAmount.x), Math.Abs(shakeAmount.y), Math.Abs(shakeAmount.z));
        tween.from = tween.isLocal ? target.transform.localPosition : target.transform.position;
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        elapsed += Time.deltaTime;
        // The tolerance keeps float sums of frame times (12 frames of 1/60 s for 0.2 s) from
        // costing an extra frame.
        if (elapsed + TimeTolerance >= duration)
        {
            Finish();
            return;
        }
        if (kind == Kind.Move)
        {
            float t = Ease(easeType, elapsed / duration);
            SetPosition(from + (to - from) * t);
        }
        else
        {
            Vector3 offset = new Vector3(
                UnityEngine.Random.Range(-amount.x, amount.x),
                UnityEngine.Random.Range(-amount.y, amount.y),
                UnityEngine.Random.Range(-amount.z, amount.z));
            SetPosition(from + offset);
        }
    }

    // Puts the object at its end (MoveTo) or rest (ShakePosition) position, removes the tween and,
    // for MoveTo, sends the oncomplete message.
    void Finish()
    {
        finished = true;
        SetPosition(kind == Kind.Move ? to : from);
        Destroy(this);
        if (kind == Kind.Move && !string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
        {
            if (hasOnCompleteParams)
            {
                onCompleteTarget.SendMessage(onComplete, onCompleteParams);
            }
            else
            {
                onCompleteTarget.SendMessage(onComplete);
            }
        }
    }

    void SetPosition(Vector3 position)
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

    /// <summary>The eased fraction of the way for t in 0..1.</summary>
    static float Ease(EaseType type, float t)
    {
        if (t <= 0f)
        {
            return 0f;
        }
        if (t >= 1f)
        {
            return 1f;
        }
        double x = t;
        double y;
        switch (type)
        {
            case EaseType.easeInOutCirc:
                y = x < 0.5
                    ? (1 - Math.Sqrt(1 - 4 * x * x)) / 2
                    : (1 + Math.Sqrt(1 - (2 - 2 * x) * (2 - 2 * x))) / 2;
                break;
            default:
                y = x;
                break;
        }
        return (float)y;
    }

    // Finds a key in any letter case (the game also builds its own Hashtables with the default,
    // case-sensitive comparer).
    static bool TryGet(Hashtable args, string key, out object value)
    {
        if (args.ContainsKey(key))
        {
            value = args[key];
            return true;
        }
        foreach (DictionaryEntry entry in args)
        {
            string name = entry.Key as string;
            if (name != null && string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
            {
                value = entry.Value;
                return true;
            }
        }
        value = null;
        return false;
    }

    static float GetFloat(Hashtable args, string key, float fallback)
    {
        object value;
        if (!TryGet(args, key, out value) || value == null)
        {
            return fallback;
        }
        try
        {
            return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            throw new ArgumentException("iTween: \"" + key + "\" should be a number, got " + value + ".", e);
        }
    }

    static bool GetBool(Hashtable args, string key, bool fallback)
    {
        object value;
        if (!TryGet(args, key, out value) || value == null)
        {
            return fallback;
        }
        try
        {
            return Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch (Exception e)
        {
            throw new ArgumentException("iTween: \"" + key + "\" should be true or false, got " + value + ".", e);
        }
    }

    static EaseType GetEase(Hashtable args)
    {
        object value;
        if (!TryGet(args, "easetype", out value) || value == null)
        {
            return DefaultEase;
        }
        if (value is EaseType)
        {
            return (EaseType)value;
        }
        throw new ArgumentException("iTween: unknown \"easetype\" " + value + ".");
    }

    static Vector3 ToVector3(object value, string key)
    {
        if (value is Vector3)
        {
            return (Vector3)value;
        }
        throw new ArgumentException("iTween: \"" + key + "\" should be a Vector3, got " + (value == null ? "null" : value.ToString()) + ".");
    }
}
