// Plain stand-in for the Unity engine's objects, components, time and keys (not the engine):
// only what the scripts use. Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class SerializeField : Attribute { }

public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

public class Object
{
    public string name;

    public static implicit operator bool(Object o) => o != null;

    public static T[] FindObjectsOfType<T>() => Host.All<T>().ToArray();
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        Host.objects.Add(this);
        AddComponent<Transform>();
    }

    public Transform transform { get; private set; }
    public bool activeSelf { get; private set; } = true;
    public int layer;

    /// <summary>
    /// This stub only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the
    /// object's scripts.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this, name = name };
        // A RectTransform takes the place of the plain Transform.
        if (component is Transform t) { components.Remove(transform); transform = t; }
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void StartCoroutine(string methodName) => Host.StartCoroutine((IEnumerator)Host.Send(this, methodName));
}

// No parents here: local position and rotation are the world ones.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 localPosition { get => position; set => position = value; }
    public Quaternion localRotation { get => rotation; set => rotation = value; }
    public Vector3 up => rotation * Vector3.up;
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public static class Time
{
    public static float deltaTime => 1f / 60;
    public static float fixedDeltaTime => 0.02f;
    public static float time => frameCount / 60f;
    public static int frameCount { get; internal set; }
}

public static class Input
{
    public static bool GetKey(string name) => Host.keys.Contains(name);
    public static bool GetKeyDown(string name) => GetKey(name) && !Host.lastKeys.Contains(name);
}

public static class Application
{
    public static void Quit()
    {
        Host.quit = true;
        Host.Print("quit");
    }
}
