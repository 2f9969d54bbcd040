// Not Unity API: the small host that does the engine's part for the plain stand-in, one world at
// a time. It holds the scenes in build order, runs the frame loop with the keys held, resumes
// coroutines and fills serialized fields by name, as a scene file would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    public static Action<string> Log;
    public static bool quit { get; internal set; }

    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static HashSet<string> keys = new HashSet<string>(), lastKeys = new HashSet<string>();
    internal static (string name, Action build)[] scenes;
    internal static int? sceneToLoad;

    class Routine { public IEnumerator body; public float until; public int frame; }
    static readonly List<Routine> routines = new List<Routine>();

    // Starts a new world on the first of these scenes.
    public static void Play(params (string name, Action build)[] buildOrder)
    {
        scenes = buildOrder;
        quit = false;
        Time.frameCount = 0;
        keys.Clear();
        Load(0);
    }

    // Runs frames of 1/60 s with these keys held, until the game quits.
    public static void Run(int frames, params string[] held)
    {
        for (int i = 0; i < frames && !quit; i++)
        {
            lastKeys = keys;
            keys = new HashSet<string>(held);
            // Scripts start before the frame's first step; one activated later starts on the next frame.
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // Fixed steps of 0.02 s keep up with the frames: five steps in every six frames.
            int f = Time.frameCount;
            for (int step = (f * 5 + 5) / 6; step < (f * 5 + 10) / 6; step++)
            {
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Each("Update");
            foreach (Routine r in routines.ToList())
                if (r.frame < Time.frameCount && Time.time + 1e-4f >= r.until && !Advance(r))
                    routines.Remove(r);
            Time.frameCount++;
            if (sceneToLoad is int index)
                Load(index);
        }
    }

    public static T Set<T>(T target, params (string name, object value)[] fields)
    {
        foreach (var (name, value) in fields)
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    public static void Print(string line) => Log?.Invoke($"{Time.time,6:0.00}s {line}");

    static void Load(int index)
    {
        sceneToLoad = null;
        objects.Clear();
        routines.Clear();
        Physics2D.touching.Clear();
        Print("scene " + scenes[index].name);
        scenes[index].build();
    }

    // Active objects' components, less disabled behaviours.
    internal static List<T> All<T>() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToList();

    // A script that an earlier one in this round disabled or hid is passed over.
    static void Each(string message)
    {
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>())
            if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeSelf)
                Send(behaviour, message);
    }

    // Calls a script's method by name, private or not, if it has one.
    internal static object Send(Component target, string method, params object[] args) =>
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

    internal static void SendAll(GameObject target, string method, object arg)
    {
        foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
            Send(behaviour, method, arg);
    }

    // A coroutine runs to its first yield at once, then resumes after Update from the next frame on.
    internal static void StartCoroutine(IEnumerator body)
    {
        Routine routine = new Routine { body = body };
        if (Advance(routine))
            routines.Add(routine);
    }

    static bool Advance(Routine routine)
    {
        if (!routine.body.MoveNext())
            return false;
        routine.frame = Time.frameCount;
        routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        return true;
    }
}
