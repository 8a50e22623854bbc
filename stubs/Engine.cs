// Plain stand-in for Unity written for this project, not Unity's code: the scene, its objects and
// components, and the frame loop that calls the scripts' messages. StandIn is the caller's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;
    internal bool destroyed;

    internal virtual bool Alive => !destroyed;

    public static bool operator ==(Object a, Object b) => IsAlive(a) ? ReferenceEquals(a, b) : !IsAlive(b);

    public static bool operator !=(Object a, Object b) => !(a == b);

    private static bool IsAlive(Object o) => !ReferenceEquals(o, null) && o.Alive;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject copy = original.Copy(null);
        copy.transform.localPosition = position;
        copy.transform.localRotation = rotation;
        return copy;
    }

    public static GameObject Instantiate(GameObject original, Transform parent) => original.Copy(parent);

    /// <summary>
    /// Takes only a GameObject: passing a component throws InvalidCastException, whereas Unity
    /// destroys just that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0f) => StandIn.destroys.Add(((GameObject)obj, Time.time + t));

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => StandIn.Components().OfType<T>().ToArray();

    internal object MemberwiseCopy() => MemberwiseClone();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        StandIn.scene.Add(this);
    }

    public Transform transform { get; }

    /// <summary>
    /// Awake, OnEnable and Start wait for the next Frame, whereas Unity runs Awake and OnEnable
    /// inside AddComponent.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    /// <summary>
    /// The Transform is not in components, so GetComponent&lt;Transform&gt;() gives null here,
    /// while Unity returns the object's Transform.
    /// </summary>
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

    public bool CompareTag(string tag) => this.tag == tag;

    public static GameObject FindGameObjectWithTag(string tag) => StandIn.scene.FirstOrDefault(go => go.tag == tag);

    internal GameObject Copy(Transform parent)
    {
        Dictionary<Object, Object> copies = new();
        GameObject copy = CopyInto(parent, copies);
        foreach (Component component in copies.Values.OfType<MonoBehaviour>())
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object fieldCopy))
                {
                    field.SetValue(component, fieldCopy);
                }
            }
        }
        return copy;
    }

    private GameObject CopyInto(Transform parent, Dictionary<Object, Object> copies)
    {
        GameObject copy = new GameObject(name) { tag = tag, layer = layer };
        copies[this] = copy;
        copies[transform] = copy.transform;
        copy.transform.parent = parent;
        copy.transform.localPosition = transform.localPosition;
        copy.transform.localRotation = transform.localRotation;
        copy.transform.localScale = transform.localScale;
        foreach (Component component in components)
        {
            // This is a shallow copy, so a copied component shares arrays and lists with the
            // original, whereas Unity gives the clone its own copies of serialized ones. Clones
            // also wake on the next Frame, not during Instantiate as in Unity.
            Component componentCopy = (Component)component.MemberwiseCopy();
            componentCopy.gameObject = copy;
            componentCopy.awoken = componentCopy.started = false;
            copy.components.Add(componentCopy);
            copies[component] = componentCopy;
        }
        transform.children.ForEach(child => child.gameObject.CopyInto(copy.transform, copies));
        return copy;
    }
}

public class Component : Object
{
    internal bool awoken;
    internal bool started;

    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    internal override bool Alive => gameObject.Alive;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    public void StartCoroutine(IEnumerator routine) => StandIn.Resume(this, routine);
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = new(1f, 1f, 1f);
    internal readonly List<Transform> children = new();
    private Transform parentTransform;

    public Transform parent
    {
        get => parentTransform;
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.ToWorld(localPosition);
        set => localPosition = parent == null ? value : parent.FromWorld(value);
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 right => rotation * new Vector3(1f, 0f, 0f);

    private Vector3 ToWorld(Vector3 point)
    {
        Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
        return parent == null ? inParent : parent.ToWorld(inParent);
    }

    private Vector3 FromWorld(Vector3 point)
    {
        Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.FromWorld(point)) - localPosition);
        return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
    }
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute
{
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header)
    {
    }
}

public static class Time
{
    public static float time { get; internal set; }

    /// <summary>
    /// Fixed at 0.02, so each Frame is exactly one FixedUpdate step of simulated time; Unity's
    /// deltaTime follows the real frame.
    /// </summary>
    public static float deltaTime => 0.02f;

    public static float fixedDeltaTime => 0.02f;
}

public static class Input
{
    public static string heldKeys = "";
    public static bool mouseHeld;
    public static Vector3 mousePosition;
    internal static bool mouseHeldBefore;

    public static bool GetButton(string buttonName) => buttonName == "Fire1" && mouseHeld;

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !mouseHeldBefore;

    public static float GetAxis(string axisName) => axisName == "Horizontal" ? Key('d') - Key('a') : Key('w') - Key('s');

    private static float Key(char key) => heldKeys.Contains(key) ? 1f : 0f;
}

public static class StandIn
{
    internal static readonly List<GameObject> scene = new();
    internal static readonly List<(GameObject target, float time)> destroys = new();
    private static readonly List<(MonoBehaviour owner, IEnumerator routine, float time)> routines = new();

    public static void Reset()
    {
        scene.Clear();
        destroys.Clear();
        routines.Clear();
        Physics2D.touching.Clear();
        Time.time = 0f;
        Input.heldKeys = "";
        Input.mouseHeld = Input.mouseHeldBefore = false;
        Input.mousePosition = new Vector3(400f, 300f, 0f);
        Random.InitState(1);
        SceneManagement.SceneManager.requestedScene = -1;
    }

    public static void Prefab(GameObject root)
    {
        scene.Remove(root);
        root.transform.children.ForEach(child => Prefab(child.gameObject));
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        List<Component> fresh = Components().Where(c => !c.awoken).ToList();
        fresh.ForEach(c => c.awoken = true);
        fresh.ForEach(c => Send(c, "Awake"));
        fresh.ForEach(c => Send(c, "OnEnable"));
        List<Component> starting = Components().Where(c => c.awoken && !c.started).ToList();
        starting.ForEach(c => c.started = true);
        starting.ForEach(c => Send(c, "Start"));
        Components().Where(c => c.started).ToList().ForEach(c => Send(c, "FixedUpdate"));
        Physics2D.Step();
        Components().Where(c => c.started).ToList().ForEach(c => Send(c, "Update"));
        List<(MonoBehaviour owner, IEnumerator routine, float time)> due = routines.FindAll(r => r.time <= Time.time);
        routines.RemoveAll(r => r.time <= Time.time);
        due.FindAll(r => r.owner.Alive).ForEach(r => Resume(r.owner, r.routine));
        destroys.FindAll(d => d.time <= Time.time).ForEach(d => Kill(d.target));
        destroys.RemoveAll(d => d.time <= Time.time);
        Input.mouseHeldBefore = Input.mouseHeld;
    }

    internal static IEnumerable<Component> Components() => scene.SelectMany(go => go.components);

    internal static void Resume(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            // Any yielded value other than WaitForSeconds waits zero seconds, and due routines run
            // after Update. So a yield null reached before then resumes later in the same Frame,
            // while Unity waits for the next frame.
            routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f)));
        }
    }

    internal static void Send(Component target, string message, params object[] args)
    {
        MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
    }

    private static void Kill(GameObject target)
    {
        if (!target.destroyed)
        {
            target.destroyed = true;
            scene.Remove(target);
            target.components.Where(c => c.awoken).ToList().ForEach(c => { Send(c, "OnDisable"); Send(c, "OnDestroy"); });
            target.transform.children.ForEach(child => Kill(child.gameObject));
        }
    }
}
