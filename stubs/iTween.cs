// Stand-in for the iTween tween plug-in: MoveTo, MoveBy, ScaleTo, RotateTo and FadeTo with delay and
// time; at the end the value is exact and oncomplete is called by name on the target's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs as a plain class stepped by Engine.Tick, whereas iTween adds an iTween component to each
/// target, so the target carries no tween component here.
/// </summary>
public class iTween
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, spring }
    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, MoveBy, Scale, Rotate, Fade }

    class Tween
    {
        public GameObject target;
        public Kind kind;
        public Hashtable args;
        public float delay, time, elapsed;
        public bool started, local;
        public Vector3 from, to;
    }

    static List<Tween> tweens = new List<Tween>();

    static iTween()
    {
        Engine.Tick += Update;
        Engine.Cleared += () => tweens.Clear();
    }

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        // Arguments are read two at a time and a trailing odd one is silently dropped, whereas
        // iTween's own Hash logs an error and returns null for an odd count.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, Kind.Move, args); }
    public static void MoveBy(GameObject target, Hashtable args) { Add(target, Kind.MoveBy, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Add(target, Kind.Scale, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Add(target, Kind.Rotate, args); }
    public static void FadeTo(GameObject target, Hashtable args) { Add(target, Kind.Fade, args); }

    static void Add(GameObject target, Kind kind, Hashtable args)
    {
        var lower = new Hashtable();
        foreach (DictionaryEntry e in args) lower[((string)e.Key).ToLowerInvariant()] = e.Value;
        tweens.Add(new Tween
        {
            target = target, kind = kind, args = lower,
            delay = Number(lower, "delay", 0), time = Number(lower, "time", 1),
            local = lower["islocal"] is bool b && b
        });
    }

    static float Number(Hashtable h, string key, float fallback) { return h.ContainsKey(key) ? Convert.ToSingle(h[key]) : fallback; }

    static Vector3 Current(Tween t)
    {
        Transform tr = t.target.transform;
        switch (t.kind)
        {
            case Kind.Scale: return tr.localScale;
            case Kind.Rotate: return tr.localEulerAngles;
            case Kind.Fade: return new Vector3(Alpha(t.target), 0, 0);
            default: return t.local ? tr.localPosition : tr.position;
        }
    }

    static Vector3 Goal(Tween t, Vector3 from)
    {
        Hashtable a = t.args;
        if (t.kind == Kind.Fade) return new Vector3(Number(a, "alpha", 0), 0, 0);
        if (t.kind == Kind.MoveBy) return from + new Vector3(Number(a, "x", 0), Number(a, "y", 0), Number(a, "z", 0));
        string key = t.kind == Kind.Scale ? "scale" : t.kind == Kind.Rotate ? "rotation" : "position";
        if (a[key] is Vector3 v) return v;
        if (a[key] is Transform tr) return tr.position;
        return new Vector3(Number(a, "x", from.x), Number(a, "y", from.y), Number(a, "z", from.z));
    }

    static void Apply(Tween t, Vector3 v)
    {
        Transform tr = t.target.transform;
        switch (t.kind)
        {
            case Kind.Scale: tr.localScale = v; break;
            case Kind.Rotate: tr.localEulerAngles = v; break;
            case Kind.Fade:
                foreach (SpriteRenderer r in t.target.GetComponentsInChildren<SpriteRenderer>()) r.color = new Color(r.color.r, r.color.g, r.color.b, v.x);
                foreach (Graphic g in t.target.GetComponentsInChildren<Graphic>()) g.color = new Color(g.color.r, g.color.g, g.color.b, v.x);
                break;
            default: if (t.local) tr.localPosition = v; else tr.position = v; break;
        }
    }

    static float Alpha(GameObject go)
    {
        SpriteRenderer r = go.GetComponentInChildren<SpriteRenderer>();
        if (r != null) return r.color.a;
        Graphic g = go.GetComponentInChildren<Graphic>();
        return g != null ? g.color.a : 1f;
    }

    static void Update(float dt)
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (!t.target) { tweens.Remove(t); continue; }
            if (!t.target.activeInHierarchy) continue;
            t.elapsed += dt;
            if (t.elapsed < t.delay) continue;
            if (!t.started) { t.started = true; t.from = Current(t); t.to = Goal(t, t.from); }
            float p = t.time <= 0 ? 1 : Math.Min(1f, (t.elapsed - t.delay) / t.time);
            // Progress is a straight Lerp, so any easetype or looptype argument is ignored and
            // each tween runs once, whereas iTween eases with easeOutExpo by default and repeats
            // tweens that are given a looptype.
            Apply(t, Vector3.Lerp(t.from, t.to, p));
            if (p < 1) continue;
            tweens.Remove(t);
            if (t.args["oncomplete"] is string method)
            {
                GameObject receiver = t.args["oncompletetarget"] as GameObject ?? t.target;
                if (receiver) Engine.Send(receiver, method, t.args["oncompleteparams"]);
            }
        }
    }
}
