// Stand-in for Unity (UnityEngine): objects, components and the hierarchy, kept plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components under the parent; references inside the copy
        /// (fields, button listeners) point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = original.CopyTree(map);
            foreach (Component component in map.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                component.Remap(map);
            }
            copy.transform.parent = parent;
            if (copy.activeInHierarchy)
            {
                Engine.Activate(copy, true);
            }
            return copy;
        }

        /// <summary>
        /// Destroys a game object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity's Destroy takes any object, a component included; this stub accepts only a
            // game object, and anything else throws at the cast.
            Engine.doomed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; } = true;

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Engine.Activate(this, !was);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Engine.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            return InChildren(type).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return InChildren(typeof(T)).Cast<T>().ToArray();
        }

        /// <summary>
        /// Depth first, on active objects only, as Unity does by default.
        /// </summary>
        private IEnumerable<Component> InChildren(Type type)
        {
            if (!activeInHierarchy)
            {
                return Enumerable.Empty<Component>();
            }
            return components.Where(type.IsInstanceOfType)
                .Concat(transform.children.SelectMany(child => child.gameObject.InChildren(type)));
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject CopyTree(Dictionary<object, object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Component clone = component.Clone();
                map[component] = copy.Attach(clone);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(map).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return gameObject.GetComponentInChildren(type);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal virtual Component Clone()
        {
            // MemberwiseClone copies every field, private and non-serialized ones included, and
            // leaves arrays and lists shared with the original; Unity's Instantiate copies only
            // serialized fields and gives the copy its own arrays.
            return (Component)MemberwiseClone();
        }

        /// <summary>
        /// Points every field that refers inside the copied tree at the copy.
        /// </summary>
        internal void Remap(Dictionary<object, object> map)
        {
            for (Type type = GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(this);
                    if (value != null && map.TryGetValue(value, out object copy))
                    {
                        field.SetValue(this, copy);
                    }
                    else if (value is UnityEventBase unityEvent)
                    {
                        field.SetValue(this, unityEvent.Copy(map));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Components that can run: the UI parts derive from it.
    /// </summary>
    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Unlike Unity's MonoBehaviour, this one has no enabled flag, StopCoroutine or Invoke, so a
    /// script runs whenever its object is active in the hierarchy.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = false;
            clone.started = false;
            return clone;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                bool was = gameObject.activeInHierarchy;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                if (was != gameObject.activeInHierarchy)
                {
                    Engine.Activate(gameObject, !was);
                }
            }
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

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }
}
