// Plain stand-in for the Unity engine (not Unity): the members the game calls, and a frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class Object
{
    public string name;

    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject source = original as GameObject ?? (original as Component).gameObject;
        GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
        copy.transform.position = source.transform.position;
        foreach (Component component in source.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
    }

    /// <summary>
    /// Destroy removes the object from the scene list at once and takes only a GameObject. Unity
    /// accepts any Object and destroys it after the current Update loop.
    /// </summary>
    public static void Destroy(GameObject obj) => Application.objects.Remove(obj);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform = new Transform();
    public List<Component> components = new List<Component>();
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        Application.objects.Add(this);
    }

    public bool live => activeSelf && Application.objects.Contains(this);

    public static GameObject Find(string name) => Application.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    // 名前で呼ぶ
    public void SendMessage(string methodName, object value = null)
    {
        // A method that no behaviour defines is skipped silently. Unity's SendMessage by default
        // logs an error when no receiver is found.
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            behaviour.Call(methodName, value);
        }
    }
}

public class Component : Object
{
    public GameObject gameObject;

    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    internal void Call(string methodName, object value)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, value == null ? null : new[] { value });
    }
}

public class Transform
{
    public Vector3 position;
    public Vector3 eulerAngles;

    public Vector3 localPosition
    {
        get => position;
        set => position = value;
    }
}

public class SpriteRenderer : Component
{
    public Color color = Color.white;
}

public class Collider2D : Component
{
    public bool enabled = true;
}

public class PolygonCollider2D : Collider2D
{
    public Vector2[] points;
}

public class Rigidbody2D : Component
{
    public float gravityScale = 1;
    internal float fallSpeed;
}

public class Camera : Component
{
    public static Camera main => GameObject.Find("Main Camera").GetComponent<Camera>();

    /// <summary>
    /// This only adds the camera position, with no screen-to-world projection, unlike Unity.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static float Distance(Vector2 a, Vector2 b) => Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2) + Mathf.Pow(a.y - b.y, 2));
}

public struct Color
{
    public float r, g, b, a;

    public static readonly Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
    public static readonly Color clear = new Color();
    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Mathf
{
    public const float Rad2Deg = (float)(180 / Math.PI);

    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
}

public static class Time
{
    /// <summary>
    /// deltaTime is fixed at 1/60 of a second, whereas Unity reports the measured frame time.
    /// </summary>
    public const float deltaTime = 1 / 60f;
    public static int frameCount;
}

public static class Input
{
    public static int touchCount;
    public static bool mouseButton;
    public static Vector3 mousePosition;
    public static float horizontal;

    public static bool GetMouseButton(int button) => button == 0 && mouseButton;
    public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : 0;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Resources
{
    public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

    /// <summary>
    /// A missing path throws KeyNotFoundException here, while Unity's Resources.Load returns null.
    /// </summary>
    public static Object Load(string path) => assets[path];
}

public static class Application
{
    public static List<GameObject> objects = new List<GameObject>();
    public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

    public static void LoadLevel(string name)
    {
        objects.Clear();
        touching.Clear();
        scenes[name]();
    }

    public static void Frame()
    {
        Time.frameCount++;
        MonoBehaviour[] behaviours = All<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            behaviour.Call("Start", null);
        }
        foreach (MonoBehaviour behaviour in behaviours.Where(b => b.gameObject.live))
        {
            behaviour.Call("Update", null);
        }
        foreach (Rigidbody2D body in All<Rigidbody2D>())
        {
            body.fallSpeed += 9.81f * body.gravityScale * Time.deltaTime;
            body.transform.position -= new Vector3(0, body.fallSpeed * Time.deltaTime);
        }
        PolygonCollider2D[] colliders = All<PolygonCollider2D>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                PolygonCollider2D a = colliders[i], b = colliders[j];
                if (!a.gameObject.live || !b.gameObject.live || !Overlaps(a, b))
                {
                    touching.Remove((a, b));
                }
                else if (touching.Add((a, b)))
                {
                    // Any enabled overlapping pair gets OnTriggerEnter2D. Unity requires a trigger
                    // collider and a Rigidbody2D.
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
            }
        }
    }

    static T[] All<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();

    static bool Overlaps(PolygonCollider2D a, PolygonCollider2D b)
    {
        Vector3 d = b.transform.position - a.transform.position;
        // Only the axis-aligned bounds of the points are compared, and rotation is ignored. Unity
        // tests the actual polygon shapes.
        return a.enabled && b.enabled && a.points.Min(p => p.x) < b.points.Max(p => p.x) + d.x && b.points.Min(p => p.x) + d.x < a.points.Max(p => p.x)
            && a.points.Min(p => p.y) < b.points.Max(p => p.y) + d.y && b.points.Min(p => p.y) + d.y < a.points.Max(p => p.y);
    }
}
