// Stand-in for the Unity engine, not Unity itself: what the game's scripts call, and what a host needs
// to build a scene and play it frame by frame (Engine.Frame). It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeFieldAttribute : Attribute { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public override string ToString() => $"({x}, {y}, {z})";
}

public class GameObject
{
    internal readonly List<Component> components = new();
    public bool activeSelf { get; private set; } = true;
    public GameObject() => Engine.objects.Add(this);
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // As in Unity, deactivating an object stops its behaviours' coroutines for good.
    public void SetActive(bool value)
    {
        activeSelf = value;
        if (!value) Engine.routines.RemoveAll(r => r.owner.gameObject == this);
    }
}

public class Component { public GameObject gameObject; }
public class RectTransform : Component { public Vector3 position; }

public class Animator : Component
{
    public string state;
    public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
}

public class WaitForSeconds
{
    internal readonly decimal seconds;
    public WaitForSeconds(float seconds) => this.seconds = (decimal)seconds;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
}

// One frame: the click reaches the clicked active object (OnMouseDown, or an interactable button's onClick),
// each behaviour's Start runs once before its first Update, then coroutines whose wait has passed resume.
// Time is kept in decimal so that frames of 0.1 s add up to exactly 0.3 s.
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(MonoBehaviour owner, IEnumerator steps, decimal wake)> routines = new();
    internal static decimal time;
    internal static bool clicked;

    public static void Frame(float deltaTime, GameObject click = null)
    {
        Time.deltaTime = deltaTime;
        time += (decimal)deltaTime;
        clicked = click != null;
        if (click?.activeSelf == true)
        {
            Send(click.components, "OnMouseDown");
            var button = click.GetComponent<UI.Button>();
            if (button?.interactable == true) button.onClick?.Invoke();
        }
        var fresh = Behaviours().Where(b => !b.started).ToArray();
        foreach (var b in fresh) b.started = true;
        Send(fresh, "Start");
        Send(Behaviours(), "Update");
        foreach (var r in routines.ToArray())
            if (time >= r.wake && routines.Remove(r)) Resume(r.owner, r.steps);
    }

    internal static void Resume(MonoBehaviour owner, IEnumerator steps)
    {
        if (steps.MoveNext()) routines.Add((owner, steps, time + ((steps.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    static MonoBehaviour[] Behaviours() =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

    static void Send(IEnumerable<Component> to, string message)
    {
        foreach (var c in to.ToArray())
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
    }
}

public static class Time { public static float deltaTime; }
public static class Mathf { public static int RoundToInt(float f) => (int)Math.Round(f); }
public static class Cursor { public static bool visible = true; }
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Input
{
    public static Vector3 mousePosition;
    public static bool GetMouseButtonDown(int button) => button == 0 && Engine.clicked;
}

// The save folder is PERSISTENT_DATA_PATH; the trailing "/" keeps the scripts' backslash names inside it.
public static class Application
{
    public static string persistentDataPath => (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
        ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ArenaGame")) + "/";
}
