// A small working replacement of the iTween tweening library, with what the game's scripts call:
// Hash, MoveTo and ScaleTo with "x", "y", "z", "time" (and "easetype", linear only). The tween is
// a component on the target that moves its world position, or scales it, in a straight line over
// `time` seconds of scaled time, then removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    bool scale;
    Vector3 from, to;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.scale == scale) Destroy(old);
        Vector3 from = scale ? target.transform.localScale : target.transform.position;
        Vector3 to = new Vector3(Get(args, "x", from.x), Get(args, "y", from.y), Get(args, "z", from.z));
        iTween tween = target.AddComponent<iTween>();
        tween.scale = scale;
        tween.from = from;
        tween.to = to;
        tween.time = Get(args, "time", 1f);
    }

    static float Get(Hashtable args, string key, float fallback) =>
        args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
        Vector3 value = Vector3.Lerp(from, to, t);
        if (scale) transform.localScale = value;
        else transform.position = value;
        if (t >= 1f) Destroy(this);
    }
}
