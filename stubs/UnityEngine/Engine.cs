// Stands in for the Unity engine: objects, components, transforms, the scene and its player loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>
    /// Destruction here is immediate once due, whereas Unity defers every Destroy to the end of the
    /// current frame.
    /// </summary>
    public static void Destroy(Object obj, float t = 0)
    {
        if (t > 0)
            Engine.At(t, obj, () => Destroy(obj));
        else if (obj is GameObject g)
            g.Remove();
        else if (obj is Component c)
        {
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }
    }

    /// <summary>
    /// Here only GameObjects can be copied, and the clone is always active. Its components are
    /// shallow copies whose references still point at the original's objects. Unity clones any
    /// Object, keeps the original's active state and remaps references inside the copied hierarchy.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        var copy = Copy((GameObject)original, null);
        copy.name += "(Clone)";
        copy.active = true;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent)
    {
        var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
        Transform from = original.transform, to = copy.transform;
        to.parent = parent;
        (to.localPosition, to.localRotation, to.localScale) = (from.localPosition, from.localRotation, from.localScale);
        foreach (var c in original.components.Skip(1))
        {
            var k = (Component)c.MemberwiseClone();
            k.gameObject = copy;
            if (k is MonoBehaviour b)
                b.started = false;
            copy.components.Add(k);
        }
        foreach (var child in from.children)
            Copy(child.gameObject, to);
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool active = true;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public AudioSource audio => GetComponent<AudioSource>();
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T[] GetComponentsInChildren<T>() =>
        components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.active).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.active && o.tag == tag);

    internal void Remove()
    {
        components.OfType<MonoBehaviour>().Where(b => b).ToList().ForEach(b => b.Send("OnDestroy"));
        destroyed = true;
        Engine.objects.Remove(this);
        components.ForEach(c => c.destroyed = true);
        foreach (var child in transform.children.ToArray())
            child.gameObject.Remove();
        transform.parent = null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public Animation animation => GetComponent<Animation>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal virtual void Step() { }
}

public class Transform : Component
{
    Transform p;
    internal List<Transform> children = new();
    internal Quaternion localRotation = Quaternion.identity;
    public Vector3 localPosition, localScale = new(1, 1, 1);

    public Transform parent
    {
        get => p;
        set { p?.children.Remove(this); p = value; value?.children.Add(this); }
    }

    public Vector3 position
    {
        get => p ? p.rotation * localPosition + p.position : localPosition;
        set => localPosition = p ? p.rotation.Inverse() * (value - p.position) : value;
    }

    public Quaternion rotation
    {
        get => p ? p.rotation.Times(localRotation) : localRotation;
        set => localRotation = p ? p.rotation.Inverse().Times(value.Normalized()) : value.Normalized();
    }

    public Vector3 eulerAngles
    {
        get => rotation.eulerAngles;
        set => rotation = Quaternion.Euler(value.x, value.y, value.z);
    }

    public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
    public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void Invoke(string methodName, float time) => Engine.At(time, this, () => Send(methodName));

    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.At(time, this, () => { InvokeRepeating(methodName, repeatRate, repeatRate); Send(methodName); });

    /// <summary>
    /// A yield that is not WaitForSeconds resumes with no delay, within the current frame's timer
    /// pass, whereas Unity resumes it at the next frame.
    /// </summary>
    public void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
            Engine.At((routine.Current as WaitForSeconds)?.seconds ?? 0, this, () => StartCoroutine(routine));
    }

    /// <summary>
    /// Writes straight to the console, whereas Unity's print goes to Debug.Log.
    /// </summary>
    public static void print(object message) => Console.WriteLine(message);

    internal void Send(string method, params object[] args) =>
        GetType().GetMethod(method)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The host's side of the player: levels, frames, taps and keys, and what the last frame drew.
public static class Engine
{
    public static readonly Dictionary<int, Action> Levels = new();
    public static readonly List<string> Drawn = new();
    public static bool Quit;
    internal static List<GameObject> objects = new();
    internal static KeyCode? key, nextKey;
    internal static (float x, float y)? tap, nextTap;
    internal static int? level;
    static List<(float at, Object owner, Action act)> timers = new();
    static HashSet<(GameObject, GameObject)> touching = new();

    public static IReadOnlyList<GameObject> Objects => objects;
    public static void Tap(float x, float y) => nextTap = (x, y);
    public static void Key(KeyCode k) => nextKey = k;
    internal static void At(float delay, Object owner, Action act) => timers.Add((Time.now + delay, owner, act));
    internal static List<T> All<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

    // A new start of the program: nothing of the last run is kept but the saved PlayerPrefs file.
    public static void Reset()
    {
        Load(null);
        (Quit, level, nextKey, nextTap, Time.now, Time.timeScale) = (false, null, null, null, 0, 1);
        (AudioListener.volume, Input.acceleration, PlayerPrefs.prefs) = (1, new(0, 0, -1), null);
    }

    public static void Load(int? n)
    {
        foreach (var o in objects.ToArray())
            o.Remove();
        timers.Clear();
        touching.Clear();
        Drawn.Clear();
        if (n is int i)
        {
            Console.WriteLine("Loaded level " + i);
            Levels[i]();
        }
    }

    public static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds * 60) && !Quit; i++)
            Frame();
    }

    public static void Frame()
    {
        // Each frame lasts a fixed 1/60 second scaled by timeScale, whatever the real time taken;
        // Unity measures deltaTime from real time.
        Time.deltaTime = Time.timeScale / 60;
        Time.now += Time.deltaTime;
        (key, nextKey, tap, nextTap) = (nextKey, null, nextTap, null);
        foreach (var c in All<Component>())
            c.Step();
        Collide();
        foreach (var b in All<MonoBehaviour>())
            if (b && !b.started)
            {
                b.started = true;
                b.Send("Start");
            }
        Each("Update");
        for (var due = Due(); due.act != null; due = Due())
        {
            timers.Remove(due);
            if (due.owner)
                due.act();
        }
        Each("LateUpdate");
        Drawn.Clear();
        Each("OnGUI");
        if (level is int n)
        {
            level = null;
            Load(n);
        }
    }

    static (float at, Object owner, Action act) Due() => timers.Where(t => t.at <= Time.now).OrderBy(t => t.at).FirstOrDefault();

    static void Each(string message)
    {
        foreach (var b in All<MonoBehaviour>())
            if (b && b.started)
                b.Send(message);
    }

    // Both sides of a pair that starts to overlap, one of them with a Rigidbody, get OnCollisionEnter.
    static void Collide()
    {
        var boxes = All<BoxCollider>();
        var now = new HashSet<(GameObject, GameObject)>();
        foreach (var a in boxes)
            foreach (var b in boxes)
                if (a.gameObject != b.gameObject && (a.rigidbody || b.rigidbody) && a.Overlaps(b)
                    && now.Add((a.gameObject, b.gameObject)) && !touching.Contains((a.gameObject, b.gameObject)))
                    foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        s.Send("OnCollisionEnter", new Collision { collider = b });
        touching = now;
    }
}
