// Stand-in for iTween (the library is not here): MoveTo and ShakePosition with their Hash arguments.
// As in iTween, each tween is an iTween component on the moved object, run by its Update on the
// player loop's scaled time: it waits its delay, takes its start values, eases to the target and
// removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutExpo,
        easeInExpo,
        easeOutElastic,
    }

    // The shake's own rolls, so a view never moves the battle's random state.
    static System.Random shakeRandom = new System.Random(0);

    string type;
    Hashtable args;
    float delay;
    float time;
    float elapsed;
    bool running;
    bool isLocal;
    EaseType easeType;
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            // iTween reads its argument names in lower case.
            hash[args[i].ToString().ToLower()] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, "shake", args);
    }

    static void Launch(GameObject target, string type, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = args;
        tween.delay = Float(args, "delay", 0f);
        tween.time = Float(args, "time", 1f);
        tween.isLocal = args.Contains("islocal") && (bool)args["islocal"];
        tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
    }

    static float Float(Hashtable args, string key, float value)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : value;
    }

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    void Update()
    {
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 0f)
            {
                return;
            }
            running = true;
            from = Position;
            to = from;
            if (type == "move")
            {
                to = new Vector3(Float(args, "x", from.x), Float(args, "y", from.y), Float(args, "z", from.z));
            }
            else
            {
                to = new Vector3(Float(args, "x", 0f), Float(args, "y", 0f), Float(args, "z", 0f));
            }
        }
        elapsed += Time.deltaTime;
        float percentage = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        if (type == "move")
        {
            Position = new Vector3(Ease(from.x, to.x, percentage), Ease(from.y, to.y, percentage), Ease(from.z, to.z, percentage));
        }
        else
        {
            // A shake: a random offset within the amount, shrinking to nothing, then back home.
            float left = 1f - percentage;
            Position = from + new Vector3(Roll(to.x * left), Roll(to.y * left), Roll(to.z * left));
        }
        if (percentage >= 1f)
        {
            Position = (type == "move") ? to : from;
            Destroy(this);
        }
    }

    static float Roll(float amount)
    {
        return (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * amount;
    }

    float Ease(float start, float end, float value)
    {
        end -= start;
        switch (easeType)
        {
            case EaseType.easeInExpo:
                return end * Mathf.Pow(2f, 10f * (value - 1f)) + start;
            case EaseType.easeOutElastic:
                if (value <= 0f || value >= 1f)
                {
                    return start + end * value;
                }
                float p = 0.3f;
                return end * Mathf.Pow(2f, -10f * value) * Mathf.Sin((value - p / 4f) * (2f * Mathf.PI) / p) + end + start;
            default:
                return end * (-Mathf.Pow(2f, -10f * value) + 1f) + start;
        }
    }
}
