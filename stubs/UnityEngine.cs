// Stand-in for Unity's core (UnityEngine): GameObject trees with components, transforms (every
// one a RectTransform), Object.Instantiate and Object.Destroy, and the value types the mod uses.
// An install in the game builds against the real UnityEngine assemblies instead.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>Deep-copies a GameObject with its children and components; copies get new, empty events.</summary>
        public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = true) where T : Object
        {
            // Only a GameObject can be copied in this stub, and a component throws here. Unity
            // instead copies the component's GameObject and returns the matching component of the
            // copy.
            GameObject copy = (original as GameObject).Copy();
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
            }
            return copy as T;
        }

        /// <summary>Removes a component from its GameObject; null is ignored.</summary>
        public static void Destroy(Object obj)
        {
            // The component is removed at once, and a GameObject passed in is left as it is. Unity
            // delays the destruction to the end of the frame and also destroys GameObjects.
            if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<RectTransform>();
        }

        public Transform transform => (Transform)components[0];
        public bool active { get; set; } = true;
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            component.Awake();
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>The object itself first, then its children, depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too in this stub, while Unity's GetComponentInChildren
            // without includeInactive returns only components on active GameObjects.
            T found = GetComponent<T>();
            foreach (var child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        internal GameObject Copy()
        {
            var copy = new GameObject(name) { active = active };
            copy.components.Clear();
            foreach (var component in components)
            {
                Component componentCopy = component.Copy();
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
            }
            foreach (var child in transform.children)
            {
                child.gameObject.Copy().transform.SetParent(copy.transform, false);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        /// <summary>Runs when the component is added, as Unity's Awake.</summary>
        protected internal virtual void Awake() { }

        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public int GetSiblingIndex() => parent == null ? 0 : parent.children.IndexOf(this);

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored and localPosition never changes. Unity, when the flag
            // is true, adjusts the local position to keep the world position.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Finds a descendant by a path of names such as "a/b/c", or null.</summary>
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (var childName in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(x => x.gameObject.name == childName);
            }
            return found;
        }

        public Transform FindChild(string path) => Find(path);

        internal override Component Copy()
        {
            var copy = (Transform)base.Copy();
            copy.children = new List<Transform>();
            copy.parent = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
        public static Color white => new Color(1, 1, 1);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight }
}
