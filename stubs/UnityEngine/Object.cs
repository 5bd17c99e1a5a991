// Stand-in for the Unity engine, not the engine itself: objects, components and transforms as the
// game's scripts use them. Host runs the frames and sends the lifecycle messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the object with its children and components under parent, then activates it. Fields
        /// that point into the original's tree point into the clone.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(parent, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopySerializedFields(c, (Component)pair.Value, map);
            Host.Refresh(clone);
            return clone;
        }

        /// <summary>
        /// Disables the object at once; Host removes it at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Only a GameObject is handled here: a Component or other Object passed in is left in
            // place, unlike Unity, which removes a component given to Destroy.
            var go = obj as GameObject;
            if (go == null || go.destroyed)
                return;
            go.destroyed = true;
            Host.Refresh(go);
            Host.doomed.Add(go);
        }

        // As Unity's serializer: public and [SerializeField] fields of the script's own classes,
        // delegates left out.
        static void CopySerializedFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            // Only generic lists get a remapped copy. An array or any other object in a field goes
            // to the clone as the same instance, unlike Unity's serializer, which gives the clone
            // its own copies of arrays and serializable classes.
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Add(transform);
            Host.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            activeSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            Host.Refresh(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        void Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Host.behaviours.Add(behaviour);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            clone.transform.Attach(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.eulerAngles = transform.eulerAngles;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Add(copy);
                map[c] = copy;
            }
            foreach (var child in transform.children.ToList())
                child.gameObject.CloneTree(clone.transform, map);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// This object first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>() where T : class
        {
            // Inactive objects are searched too, unlike Unity's default GetComponentInParent,
            // which skips components on inactive objects.
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, isEnabled, started;
    }

    /// <summary>
    /// Position adds up the parents' positions; rotation and scale are held, not composed.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        public readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps the world position, as Unity does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Attach(newParent);
            position = worldPosition;
            Host.Refresh(gameObject);
        }

        internal void Attach(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is discarded, and AddComponent here adds nothing for it, unlike Unity, where
        /// adding the script also adds the required component.
        /// </summary>
        public RequireComponent(Type type)
        {
        }
    }
}
