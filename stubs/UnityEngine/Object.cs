// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour):
// a real object tree with components, Unity's destroyed-equals-null rule and Instantiate's deep copy.
// Only the members that the game's scripts call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            // A destroyed object equals null, and two live references equal only themselves.
            if (a is null) return b is null || b.destroyed;
            if (b is null) return a.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj) => PlayerLoop.QueueDestroy(obj);

        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.FindObjectOfType<T>();

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.Track(this);
            // Every GameObject gets a RectTransform here, while in Unity a plain GameObject gets a
            // Transform and only UI objects get a RectTransform.
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (activeInHierarchy) PlayerLoop.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            PlayerLoop.Register(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T c in GetComponentsInChildren<T>(includeInactive)) return c;
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeSelf) return;
            foreach (Component c in go.components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, found);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        /// <summary>
        /// The name is copied once, when the owner is set, so renaming the GameObject later leaves
        /// the component's name unchanged, unlike Unity, where a component's name is always its
        /// GameObject's name.
        /// </summary>
        public GameObject gameObject { get => owner; internal set { owner = value; name = value.name; } }
        public Transform transform => owner.transform;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, as setting Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// World position kept as a plain field, so moving a parent leaves its children where they
        /// are, unlike Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 localPosition
        {
            // Only the parent's position is taken into account; Unity's localPosition also undoes
            // the parent's rotation and scale.
            get => parentTransform is null ? position : position - parentTransform.position;
            set => position = parentTransform is null ? value : parentTransform.position + value;
        }

        public Transform parent => parentTransform;
        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 local = localPosition;
            parentTransform?.children.Remove(this);
            parentTransform = newParent is null || newParent.destroyed ? null : newParent;
            parentTransform?.children.Add(this);
            // Only the position is kept local; rotation and scale are not adjusted for the new
            // parent as they are in Unity.
            if (!worldPositionStays) localPosition = local;
            if (gameObject.activeInHierarchy) PlayerLoop.AwakeTree(gameObject);
        }

        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// Instantiate: copies a whole hierarchy with its components; references that point inside the
    /// copied hierarchy are pointed at the copy, events start without runtime listeners.
    /// </summary>
    internal static class Cloner
    {
        public static Object Clone(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> copies = new List<GameObject>();
            MakeShells(source, map, copies);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = null;
            foreach (GameObject copy in copies)
            {
                PlayerLoop.Track(copy);
                foreach (Component component in copy.components)
                {
                    if (component is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                    PlayerLoop.Register(component);
                }
            }
            return (Object)map[original];
        }

        private static void MakeShells(GameObject source, Dictionary<object, object> map, List<GameObject> copies)
        {
            GameObject copy = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
            map[source] = copy;
            copies.Add(copy);
            foreach (Component component in source.components)
            {
                Component shell = (Component)RuntimeHelpers.GetUninitializedObject(component.GetType());
                map[component] = shell;
            }
            foreach (Transform child in source.transform.children) MakeShells(child.gameObject, map, copies);
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
            if (to is GameObject go) go.components.RemoveAll(x => x.destroyed);
            if (to is Transform t) t.children.RemoveAll(x => x.destroyed);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out object mapped) ? mapped : obj;
                case UnityEventBase ev:
                    return Activator.CreateInstance(ev.GetType());
                case string _:
                case Delegate _:
                    return value;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (!type.IsValueType && type.Namespace != null && type.Namespace.StartsWith("UnityEngine"))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
