// Stand-in for the Unity engine: objects, components, transforms and vectors, written from what the
// scripts in src/ call. It is not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, components and transforms for the scripts: a destroyed object
    /// compares equal to null, each object keeps its components in a list with its Transform first,
    /// and positions follow parent links.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Destroyed => destroyed;

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.Destroyed;

        /// <summary>
        /// A destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a prefab with its children and components into the scene at position; the copy gets Awake.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, while Unity gives the copy that rotation.
            GameObject copy = original.Copy(null);
            copy.transform.position = position;
            Engine.Add(copy);
            return copy;
        }

        /// <summary>
        /// Removes a whole object and its children at the end of the frame; null is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // A component passed here is ignored, while Unity's Destroy removes that component
            // from its object.
            if (obj is GameObject gameObject) Engine.Destroyed.Add(gameObject);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object outside the scene; Engine.Add puts it in.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, layer = layer };
            copy.transform.parent = parent;
            copy.transform.local = transform.local;
            copy.components.AddRange(components.Skip(1).Select(c => c.CopyTo(copy)));
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        internal override bool Destroyed => gameObject.Destroyed;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal Vector3 local;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// The world position; children keep their offset from it.
        /// </summary>
        public Vector3 position
        {
            get => up == null ? local : up.position + local;
            set => local = up == null ? value : value - up.position;
        }

        /// <summary>
        /// The turns added by Rotate, in degrees.
        /// </summary>
        public Vector3 eulerAngles { get; private set; }

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 world = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = world;
            }
        }

        internal Transform root => up == null ? this : up.root;

        public void Rotate(Vector3 eulers)
        {
            // Turns simply add up here, so a value can pass 360 or drop below 0, while Unity
            // reports eulerAngles between 0 and 360.
            eulerAngles += eulers;
        }

        public Transform GetChild(int index)
        {
            return children[index];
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        internal float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

        /// <summary>
        /// One decimal a coordinate, as "(2.0, 1.0, -0.5)"; a value that rounds to zero prints 0.0.
        /// </summary>
        public override string ToString()
        {
            return "(" + string.Join(", ", new[] { x, y, z }.Select(v => (Math.Round(v, 1) + 0.0).ToString("F1", CultureInfo.InvariantCulture))) + ")";
        }
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity = new Quaternion();
    }
}
