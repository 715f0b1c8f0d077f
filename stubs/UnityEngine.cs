// Stand-in for the Unity engine, which hosts the library and is not rebuilt: only the members
// that the project calls, enough for its code to run. StandIn.RunFrame plays the engine's loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal static readonly List<GameObject> Live = new List<GameObject>();
    internal static readonly List<Object> PendingDestroys = new List<Object>();
    internal bool destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

    /// <summary>
    /// Takes effect at the end of the frame, as in the engine.
    /// </summary>
    public static void Destroy(Object obj) => PendingDestroys.Add(obj);

    public static T Instantiate<T>(T original) where T : Component
    {
        var copy = new GameObject(original.gameObject.name);
        copy.SetActive(original.gameObject.activeSelf);
        copy.components.Clear();
        foreach (var component in original.gameObject.components)
        {
            var clone = (Component) component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return (T) copy.components[original.gameObject.components.IndexOf(original)];
    }

    internal static void CarryOutDestroys()
    {
        foreach (var obj in PendingDestroys.Distinct().ToList())
        {
            var components = obj is GameObject gameObject ? gameObject.components.ToList() : new List<Component> {(Component) obj};
            if (obj is GameObject)
                Live.Remove((GameObject) obj);
            else
                components[0].gameObject.components.Remove(components[0]);
            obj.destroyed = true;
            foreach (var component in components)
            {
                component.destroyed = true;
                for (var type = component.GetType(); type != null; type = type.BaseType)
                {
                    var onDestroy = type.GetMethod("OnDestroy", BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (onDestroy == null)
                        continue;
                    onDestroy.Invoke(component, null);
                    break;
                }
            }
        }
        PendingDestroys.Clear();
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Live.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public Transform transform => GetComponent<Transform>();

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component
    {
        var component = (T) Activator.CreateInstance(typeof(T));
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public override string name
    {
        get => gameObject.name;
        set => gameObject.name = value;
    }

    public T GetComponent<T>() => gameObject.GetComponent<T>();

    /// <summary>
    /// Children are not modelled: the object's own components.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().ToArray();

    public T GetComponentInChildren<T>() => GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled { get; set; } = true;
}

public class MonoBehaviour : Behaviour
{
    internal static readonly List<Stack<IEnumerator>> Coroutines = new List<Stack<IEnumerator>>();

    /// <summary>
    /// Runs at once to the first yield. Null waits a frame; a yielded IEnumerator runs to its end
    /// before the outer one goes on.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Stack<IEnumerator>(new[] {routine});
        if (Step(coroutine))
            Coroutines.Add(coroutine);
    }

    /// <summary>
    /// Runs the coroutine to its next wait; false once it has ended.
    /// </summary>
    internal static bool Step(Stack<IEnumerator> coroutine)
    {
        while (coroutine.Count > 0)
        {
            if (!coroutine.Peek().MoveNext())
                coroutine.Pop();
            else if (coroutine.Peek().Current is IEnumerator nested)
                coroutine.Push(nested);
            else
                return true;
        }
        return false;
    }
}

public class Transform : Component
{
    public Vector3 position { get; set; }
}

public class Collider : Component
{
    public bool enabled { get; set; } = true;
}

public class SpriteRenderer : Component
{
    public Color color { get; set; }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static float Distance(Vector3 a, Vector3 b) =>
        (float) Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
}

public static class Resources
{
    /// <summary>
    /// Every live object of the type, active or not.
    /// </summary>
    public static T[] FindObjectsOfTypeAll<T>() =>
        Object.Live.SelectMany(x => new Object[] {x}.Concat(x.components)).OfType<T>().ToArray();
}

/// <summary>
/// The stand-in's call for the engine's loop.
/// </summary>
public static class StandIn
{
    /// <summary>
    /// Runs one frame: steps each coroutine, then carries out pending destroys.
    /// </summary>
    public static void RunFrame()
    {
        MonoBehaviour.Coroutines.RemoveAll(x => !MonoBehaviour.Step(x));
        Object.CarryOutDestroys();
    }
}
