// Stand-in for the iTween plug-in: MoveTo moves an object on the engine's clock with the Hashtable
// keys the game passes (time, position, islocal, oncomplete, oncompletetarget, oncompleteparams);
// ValueTo sends a number running from "from" to "to" to the object's "onupdate" method each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

public static class iTween
{
    public enum EaseType { linear }

    class Move
    {
        public GameObject go, completeTarget;
        public Vector3 from, to;
        public bool local;
        public float time, elapsed;
        public string complete, update;
        public float fromValue, toValue;
        public object completeParams;
    }

    static readonly List<Move> moves = new List<Move>();

    static iTween()
    {
        Engine.Updaters.Add(UpdateAll);
        Engine.Resets.Add(moves.Clear);
    }

    /// <summary>The values are read now, so the caller may reuse the table for the next call.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Stop(target);
        bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
        moves.Add(new Move
        {
            go = target,
            local = local,
            from = local ? target.transform.localPosition : target.transform.position,
            to = args["position"] is Vector3 v ? v : Vector3.zero,
            time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f,
            complete = args["oncomplete"] as string,
            completeTarget = args["oncompletetarget"] as GameObject ?? target,
            completeParams = args["oncompleteparams"],
        });
    }

    /// <summary>A new ValueTo on an object replaces the one it runs, as iTween's conflict check does.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        moves.RemoveAll(m => m.go == target && m.update != null);
        moves.Add(new Move
        {
            go = target,
            fromValue = Convert.ToSingle(args["from"]),
            toValue = Convert.ToSingle(args["to"]),
            time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f,
            update = args["onupdate"] as string,
        });
    }

    public static void Stop(GameObject target) { moves.RemoveAll(m => m.go == target); }

    public static void Stop(GameObject target, bool includechildren)
    {
        if (!includechildren) { Stop(target); return; }
        moves.RemoveAll(m => m.go == null || Under(m.go.transform, target.transform));
    }

    static bool Under(Transform t, Transform root)
    {
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }

    static void UpdateAll()
    {
        foreach (Move m in moves.ToList())
        {
            if (!moves.Contains(m)) continue;
            if (!m.go) { moves.Remove(m); continue; }
            m.elapsed += Engine.Step;
            float p = m.time <= 0 ? 1 : Math.Min(1f, m.elapsed / m.time);
            if (m.update != null) m.go.SendMessage(m.update, m.fromValue + (m.toValue - m.fromValue) * p, SendMessageOptions.DontRequireReceiver);
            else
            {
                Vector3 pos = Vector3.Lerp(m.from, m.to, p);
                if (m.local) m.go.transform.localPosition = pos; else m.go.transform.position = pos;
            }
            if (p < 1f) continue;
            moves.Remove(m);
            if (m.complete != null && m.completeTarget)
                m.completeTarget.SendMessage(m.complete, m.completeParams, SendMessageOptions.DontRequireReceiver);
        }
    }
}
