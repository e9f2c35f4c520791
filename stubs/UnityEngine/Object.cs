// Stand-in for Unity's engine: the Object/GameObject/Component hierarchy, cloning and the lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine;

public class Object
{
    string objectName = "";
    internal bool destroyed;

    public virtual string name { get => objectName; set => objectName = value; }

    // Unity's null check: a destroyed object equals null.
    public static bool operator ==(Object a, Object b)
    {
        bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
        return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;
    public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
    public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

    // Without a position: at the original's world position and rotation.
    public static T Instantiate<T>(T original) where T : Object =>
        Engine.Clone(original, null, true, Source(original).transform.position, Source(original).transform.rotation);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, false, default, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, true, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
        Engine.Clone(original, parent, true, position, rotation);

    internal static GameObject Source(Object o) => o as GameObject ?? ((Component)o).gameObject;

    // Done at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj != null && !Engine.pendingDestroy.Contains(obj))
            Engine.pendingDestroy.Add(obj);
    }

    // Keeps the root of the object's hierarchy across scene loads.
    public static void DontDestroyOnLoad(Object obj) => Source(obj).transform.root.gameObject.kept = true;

    public static T FindObjectOfType<T>() where T : Object
    {
        T[] all = FindObjectsOfType<T>();
        return all.Length > 0 ? all[0] : null;
    }

    public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
    {
        var found = new List<T>();
        foreach (GameObject go in Engine.objects)
            if (includeInactive || go.activeInHierarchy)
            {
                if (go is T g)
                    found.Add(g);
                found.AddRange(go.GetComponents<T>());
            }
        return found.ToArray();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool self = true, kept;
    /// <summary>
    /// Any string is accepted here; Unity throws when a tag not defined in the project is set.
    /// </summary>
    public string tag = "Untagged";
    public int layer;

    public Transform transform { get; private set; }

    // A typeof(RectTransform) among the components makes the transform a RectTransform.
    public GameObject(string name, params Type[] components)
        : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
    {
        foreach (Type t in components)
            AddComponent(t);
    }

    internal GameObject(string name, bool rect)
    {
        this.name = name;
        components.Add(transform = rect ? new RectTransform() : new Transform());
        transform.go = this;
        Engine.objects.Add(this);
    }

    public bool activeSelf => self;
    public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
    public bool active => activeInHierarchy;
    public bool CompareTag(string t) => tag == t;

    public void SetActive(bool value)
    {
        if (self == value || destroyed)
            return;
        bool was = activeInHierarchy;
        self = value;
        Engine.ActiveChanged(this, was);
    }

    /// <summary>
    /// Matches the whole name only; Unity's Find also takes a path with '/' through the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name && go.activeInHierarchy);

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    // Awake and OnEnable run at once when the object is active.
    public Component AddComponent(Type type)
    {
        if (typeof(Transform).IsAssignableFrom(type))
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform))
                ToRectTransform();
            return transform;
        }
        // RequireComponent is not read here; Unity's AddComponent first adds any component the
        // type requires and lacks.
        var c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        components.Add(c);
        Engine.FillSerialized(c, 0);
        if (activeInHierarchy)
            Engine.Wake(c);
        return c;
    }

    // Replaces the transform with a RectTransform keeping its values, parent and children.
    void ToRectTransform()
    {
        Transform old = transform;
        var r = new RectTransform { go = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
        r.parentTransform = old.parentTransform;
        if (!(old.parentTransform is null))
            old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = r;
        r.children.AddRange(old.children);
        r.children.ForEach(child => child.parentTransform = r);
        components[0] = transform = r;
        old.destroyed = true;
    }

    public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
}

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;
    public Transform transform => go.transform;
    public override string name { get => go.name; set => go.name = value; }
    public string tag { get => go.tag; set => go.tag = value; }
    public T GetComponent<T>() => go.GetComponent<T>();
}

public class Behaviour : Component
{
    /// <summary>
    /// There is no enabled flag here: a script is live exactly while its object is active, whereas
    /// in Unity disabling the component also stops its messages.
    /// </summary>
    internal bool awoken, live;   // live: OnEnable sent, OnDisable not yet
}

// The engine's bookkeeping: every object, script messages, activation, destruction and cloning.
internal static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();   // awoken, in order
    internal static readonly List<Object> pendingDestroy = new List<Object>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // A method by name, whatever its access, declared in the script's own classes.
    internal static MethodInfo Find(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out MethodInfo found))
            return found;
        for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            found = Array.Find(t.GetMethods(Declared), m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters);
        return methods[(type, name)] = found;
    }

    // Calls the method; an exception is logged, as Unity does.
    internal static void Call(object target, MethodInfo m, object arg)
    {
        try
        {
            m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    internal static void Send(Component c, string message, object arg = null)
    {
        if (c is MonoBehaviour && !c.destroyed && Find(c.GetType(), message) is MethodInfo m)
            Call(c, m, arg);
    }

    // To every awoken script of the object.
    internal static void SendAll(GameObject go, string message, object arg)
    {
        foreach (Component c in go.components.ToArray())
            if (c is MonoBehaviour m && m.awoken)
                Send(m, message, arg);
    }

    // To every started script on an active object.
    internal static void Broadcast(string message)
    {
        // Scripts get messages in the order they woke; DefaultExecutionOrder and Unity's script
        // execution order settings are not applied.
        foreach (MonoBehaviour s in scripts.ToArray())
            if (s.started && s.live)
                Send(s, message);
    }

    // Start for each active script that has not had it (also those woken by a Start).
    internal static void RunStarts()
    {
        for (bool any = true; any;)
        {
            any = false;
            foreach (MonoBehaviour s in scripts.ToArray())
                if (!s.started && s.live && !s.destroyed)
                {
                    s.started = any = true;
                    // An IEnumerator Start is only called here, so its body never runs; Unity
                    // starts such a Start as a coroutine.
                    Send(s, "Start");
                }
        }
    }

    // Awake (once), then OnEnable, for a component of an active object.
    internal static void Wake(Component c)
    {
        if (!(c is Behaviour b) || c.destroyed)
            return;
        if (!b.awoken)
        {
            b.awoken = true;
            if (b is MonoBehaviour m)
                scripts.Add(m);
            Send(b, "Awake");
        }
        if (!b.live && b.go.activeInHierarchy)
        {
            b.live = true;
            Send(b, "OnEnable");
        }
    }

    internal static void Disable(Behaviour b)
    {
        if (!b.live)
            return;
        b.live = false;
        Send(b, "OnDisable");
    }

    internal static void ActiveChanged(GameObject go, bool was)
    {
        if (go.activeInHierarchy && !was)
            Activate(go);
        else if (was && !go.activeInHierarchy)
            Deactivate(go);
    }

    // Its components first, then the children it had (also those its Awake detached).
    static void Activate(GameObject go)
    {
        Transform[] children = go.transform.children.ToArray();
        foreach (Component c in go.components.ToArray())
            if (go.activeInHierarchy)
                Wake(c);
        foreach (Transform child in children)
            if (child.gameObject.activeInHierarchy)
                Activate(child.gameObject);
    }

    // OnDisable, and coroutines stop.
    static void Deactivate(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
            if (c is Behaviour b)
            {
                Disable(b);
                (b as MonoBehaviour)?.StopAllCoroutines();
            }
        foreach (Transform child in go.transform.children.ToArray())
            if (child.gameObject.self)
                Deactivate(child.gameObject);
    }

    internal static void DestroyNow(Object o)
    {
        // A Transform is skipped silently; Unity refuses with an error that destroying the
        // transform is not permitted.
        if (o.destroyed || o is Transform)
            return;
        if (o is GameObject go)
        {
            if (go.activeInHierarchy)
                Deactivate(go);
            go.transform.parent?.children.Remove(go.transform);
            Kill(go);
            return;
        }
        if (o is Behaviour b)
        {
            Disable(b);
            (b as MonoBehaviour)?.StopAllCoroutines();
            if (b.awoken)
                Send(b, "OnDestroy");
        }
        (o as Component)?.go.components.Remove((Component)o);
        o.destroyed = true;
    }

    // OnDestroy for the object and its children, then they are gone.
    static void Kill(GameObject go)
    {
        foreach (Component c in go.components.ToArray())
            if (c is Behaviour b && b.awoken)
                Send(b, "OnDestroy");
        foreach (Transform child in go.transform.children.ToArray())
            Kill(child.gameObject);
        go.components.ForEach(c => c.destroyed = true);
        go.destroyed = true;
        objects.Remove(go);
    }

    // Pending destroys, then a pending scene load.
    internal static void EndFrame()
    {
        while (pendingDestroy.Count > 0)
        {
            Object[] list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            Array.ForEach(list, DestroyNow);
        }
        SceneManagement.SceneManager.LoadPending();
        scripts.RemoveAll(s => s.destroyed);
    }

    // As Unity's serializer: a serialized field (public or [SerializeField]) of a string, array, List<>,
    // UnityEvent or [Serializable] class of the game is never null; nested ones are filled too.
    internal static void FillSerialized(object target, int depth)
    {
        for (Type t = target.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Declared))
                if (Saved(f) && f.GetValue(target) == null && NewSerialized(f.FieldType) is object value)
                {
                    f.SetValue(target, value);
                    if (depth < 10 && value.GetType().Assembly == typeof(Object).Assembly)
                        FillSerialized(value, depth + 1);
                }
    }

    // A field Unity saves: public or [SerializeField], not [NonSerialized], not readonly.
    static bool Saved(FieldInfo f) =>
        (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly;

    static object NewSerialized(Type type)
    {
        if (type == typeof(string))
            return "";
        if (type.IsArray)
            return Array.CreateInstance(type.GetElementType(), 0);
        bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        bool own = type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly
            && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null;
        return list || own ? Activator.CreateInstance(type) : null;
    }

    // Copies the whole hierarchy and the fields, places it, then lets it wake.
    internal static T Clone<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
    {
        GameObject source = Object.Source(original);
        var map = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(source, map);
        copy.name = source.name + "(Clone)";
        foreach (KeyValuePair<Object, Object> pair in map)
            if (pair.Key is Component from && !(from is Transform))
                CopyFields(from, (Component)pair.Value, map);
        copy.transform.Attach(parent);
        if (place)
        {
            copy.transform.position = position;
            copy.transform.rotation = rotation;
        }
        if (copy.activeInHierarchy)
            Activate(copy);
        return (T)map[original];
    }

    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
        Transform from = src.transform;
        var go = new GameObject(src.name, from is RectTransform) { self = src.self, tag = src.tag, layer = src.layer };
        Transform to = go.transform;
        map[src] = go;
        map[from] = to;
        to.localPosition = from.localPosition;
        to.localRotation = from.localRotation;
        to.localScale = from.localScale;
        if (from is RectTransform rect)
            ((RectTransform)to).sizeDelta = rect.sizeDelta;
        foreach (Component c in src.components)
            if (!(c is Transform))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
        foreach (Transform child in from.children)
            CopyTree(child.gameObject, map).transform.Attach(to);
        return go;
    }

    // The engine's own components copy every field; a script copies only the fields Unity saves,
    // its other fields keep their initializers.
    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
        for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(Declared))
                if (t.Namespace?.StartsWith("UnityEngine") == true || Saved(f))
                    f.SetValue(to, Remap(f.GetValue(from), map));
    }

    // Objects inside the copy become their copies (also in new arrays and lists); events come fresh and empty.
    static object Remap(object value, Dictionary<Object, Object> map)
    {
        switch (value)
        {
            case Object o:
                return map.TryGetValue(o, out Object copy) ? copy : o;
            case UnityEventBase e:
                return Activator.CreateInstance(e.GetType(), true);
            case Array a when a.Rank == 1:
                Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    array.SetValue(Remap(a.GetValue(i), map), i);
                return array;
            case IList l when l.GetType().IsGenericType && l.GetType().GetGenericTypeDefinition() == typeof(List<>):
                var list = (IList)Activator.CreateInstance(l.GetType());
                foreach (object item in l)
                    list.Add(Remap(item, map));
                return list;
            default:
                // A [Serializable] class object stays shared with the original, also inside a
                // copied list; Unity's Instantiate gives the copy its own instance of serialized
                // class data.
                return value;
        }
    }
}
