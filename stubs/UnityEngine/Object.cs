// Stand-in for Unity's scene objects (UnityEngine): plain objects, no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed Object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Clones the whole object with its children and components; a component gives its clone's twin.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)go.Clone(null);
            Component c = original as Component;
            return (T)(Object)c.gameObject.Clone(null).components[c.gameObject.components.IndexOf(c)];
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            // A component passed here is left in place, unlike Unity, which removes that component
            // at the end of the frame.
            if (obj is GameObject go) Runtime.doomed.Add(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).keep = true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        private bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)GetComponent(typeof(Transform));
            Runtime.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        // There are no scene files, so a missing component is added.
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            // Unity's GetComponent returns null for a missing component instead of adding one.
            Component added = (Component)Activator.CreateInstance(type);
            added.gameObject = this;
            components.Add(added);
            return added;
        }

        public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.active = active;
            copy.transform.position = transform.position;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component twin = c.Copy();
                twin.gameObject = copy;
                copy.components.Add(twin);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        internal Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Runtime.StartCoroutine(this, routine); }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position { get; set; }
        public Vector3 eulerAngles { get; set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void Rotate(Vector3 eulers) { eulerAngles += eulers; }

        /// <summary>
        /// worldPositionStays is ignored and position never changes, unlike Unity, where false
        /// keeps the local values so the world position follows the new parent.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (parent == null) Runtime.roots.Remove(gameObject);
            else parent.children.Remove(this);
            parent = newParent;
            if (parent == null) Runtime.roots.Add(gameObject);
            else parent.children.Add(this);
        }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta { get; set; }
    }
}
