// Small working replacement for iTween, written from the scripts' calls (not served by any
// registry here): MoveBy, RotateBy and FadeTo run as a component on the target, on scaled time.
// MoveBy and RotateBy add each frame's share of the amount to wherever the object is then, so a
// move of its parent meanwhile adds to it, and the shares sum to exactly the amount. "linear" is
// linear; every other ease type is a smooth curve from 0 to 1. "loopType" "loop" repeats for ever.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Rotate, Fade }

    Kind kind;
    Vector3 amount;
    float startAlpha, targetAlpha, duration, elapsed, done;
    bool linear, loop;

    public static Hashtable Hash(params object[] pairs)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < pairs.Length; i += 2) hash[pairs[i]] = pairs[i + 1];
        return hash;
    }

    static float Get(Hashtable args, string key) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0;

    static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.amount = new Vector3(Get(args, "x"), Get(args, "y"), Get(args, "z"));
        tween.duration = Get(args, "time");
        tween.linear = (args["easeType"] as string) == "linear";
        tween.loop = (args["loopType"] as string) == "loop";
        tween.Begin();
        return tween;
    }

    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, Kind.Move, args);

    /// <summary>Amounts are whole turns: 0.17 is 61.2 degrees.</summary>
    public static void RotateBy(GameObject target, Hashtable args) => Launch(target, Kind.Rotate, args);

    /// <summary>Fades the alpha of the object's GUITexture colour.</summary>
    public static void FadeTo(GameObject target, float alpha, float time) =>
        Launch(target, Kind.Fade, Hash("time", time)).targetAlpha = alpha;

    void Begin()
    {
        elapsed = done = 0;
        if (guiTexture != null) startAlpha = guiTexture.color.a;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float f = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
        Apply(linear ? f : f * f * (3 - 2 * f));
        if (f < 1) return;
        if (loop) Begin();
        else Destroy(this);
    }

    void Apply(float f)
    {
        if (kind == Kind.Move) transform.position += amount * (f - done);
        else if (kind == Kind.Rotate) transform.localRotation *= Quaternion.Euler(amount * (360 * (f - done)));
        else { Color c = guiTexture.color; c.a = startAlpha + (targetAlpha - startAlpha) * f; guiTexture.color = c; }
        done = f;
    }
}
