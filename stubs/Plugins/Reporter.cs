// Stand-in for the Reporter log-viewer plug-in: it keeps the recent log lines, and OnGUIDraw draws
// them on the screen (the player's dump) with the object's path.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    const int Lines = 10;
    readonly Queue<string> lines = new Queue<string>();

    void OnEnable() { Application.logMessageReceived += Logged; }

    void OnDisable() { Application.logMessageReceived -= Logged; }

    void Logged(string condition, string stackTrace, LogType type)
    {
        lines.Enqueue(type + ": " + condition);
        if (lines.Count > Lines) lines.Dequeue();
    }

    public void OnGUIDraw()
    {
        foreach (string line in lines) Engine.Out.WriteLine(Engine.PathOf(gameObject) + ": log " + line);
    }
}
