// Stand-in for Unity: objects, game objects, components, behaviours and coroutines, run headless
// by PlayerLoop. Only what the game's scripts call, behaving as Unity does where they rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool isDead { get { return destroyed; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDead;
            bool bNull = ReferenceEquals(b, null) || b.isDead;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { PlayerLoop.destroyQueue.Add(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            // The object is marked even when it has a parent; Unity keeps only root objects across
            // loads.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.keptOnLoad = true;
        }

        /// <summary>
        /// Only a GameObject can be copied here: passing a component throws InvalidCastException,
        /// whereas Unity clones that component's object and returns the copied component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<object, object>();
            GameObject copy = copyTree((GameObject)(Object)original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (object made in map.Values)
                if (made is Component c && !(c is Transform))
                    remap(c, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        static GameObject copyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            Transform t = source.transform;
            Transform nt = go.transform;
            if (t is RectTransform rect)
            {
                nt = new RectTransform { anchoredPosition = rect.anchoredPosition, sizeDelta = rect.sizeDelta };
                go.AddComponent(nt);
            }
            nt.localPosition = t.localPosition;
            nt.localRot = t.localRot;
            nt.localScale = t.localScale;
            map[source] = go;
            map[t] = nt;
            if (parent != null)
                nt.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // while Unity's Instantiate carries over only serialized fields.
                var copy = (Component)c.MemberwiseClone();
                copy.destroyed = false;
                if (copy is MonoBehaviour mb)
                {
                    mb.started = false;
                    mb.routines = new List<Coroutine>();
                }
                go.AddComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in t.children)
                copyTree(child.gameObject, nt, map);
            return go;
        }

        // Points every reference into the copied hierarchy at the copy's part, as Unity does.
        static void remap(Component c, Dictionary<object, object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is UnityEventBase ev)
                        f.SetValue(c, ev.copy(map));
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var fresh = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                            fresh.Add(item != null && map.ContainsKey(item) ? map[item] : item);
                        f.SetValue(c, fresh);
                    }
                    else if (value != null && map.ContainsKey(value))
                        f.SetValue(c, map[value]);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal bool keptOnLoad;
        internal bool prefab;
        internal List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            AddComponent(transform);
            PlayerLoop.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Deactivation only calls PlayerLoop.stopRoutines and sends no OnDisable or OnEnable
            // message, unlike Unity.
            if (active && !value)
                PlayerLoop.stopRoutines(this);
            active = value;
        }

        // Attaches a component made by the host (the editor's part); a RectTransform replaces the
        // Transform.
        public Component AddComponent(Component c)
        {
            c.gameObject = this;
            if (c is Transform t && transform != null && transform != t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            // The object's own component is returned even when the object is inactive, while
            // Unity's default returns components only from active objects.
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                if (!child.gameObject.active)
                    continue;
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.objects)
                if (go.tag == tag && !go.destroyed && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.objects)
                if (go.tag == tag && !go.destroyed && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        internal override bool isDead { get { return destroyed || ReferenceEquals(gameObject, null) || gameObject.destroyed; } }

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Coroutine> routines = new List<Coroutine>();

        // Runs the routine to its first yield at once, as Unity does.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            routines.Add(c);
            c.step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.routine == routine)
                    c.stop();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.stop();
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal double resumeAt;
        internal Coroutine waitingFor;
        internal int lastFrame = -1;

        internal bool ready
        {
            get { return !done && lastFrame != PlayerLoop.frameCount && Time.now + 1e-6 >= resumeAt && (waitingFor == null || waitingFor.done); }
        }

        internal void stop()
        {
            done = true;
            owner.routines.Remove(this);
        }

        internal void step()
        {
            lastFrame = PlayerLoop.frameCount;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                PlayerLoop.report(e);
                more = false;
            }
            if (!more)
            {
                stop();
                return;
            }
            object current = routine.Current;
            waitingFor = current as Coroutine;
            resumeAt = current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 local;
        internal Quaternion localRot = Quaternion.identity;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            // Parent scale is left out in both directions, unlike Unity, whose position includes
            // the parents' scale.
            get { return parentTransform == null ? local : parentTransform.position + parentTransform.rotation * local; }
            set { local = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value.normalized : Quaternion.Inverse(parentTransform.rotation) * value.normalized; }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        /// <summary>
        /// Writes size straight into sizeDelta, which matches Unity only when the anchors on that
        /// axis meet at one point.
        /// </summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
                sizeDelta.x = size;
            else
                sizeDelta.y = size;
        }
    }
}
