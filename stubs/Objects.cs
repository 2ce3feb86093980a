// Stand-in for Unity's scene objects (Object, GameObject, Component, Transform, Camera), not the
// engine: there is no rendering, only the members that src/ and its host call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        // As in the engine, the object goes at the end of the frame, so a loop over a transform's
        // children may destroy them.
        public static void Destroy(Object obj)
        {
            destroyed.Add((GameObject)obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.parent = parent;
            parent.children.Add(copy.transform);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.behaviours.Add(behaviour);
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in gameObject.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class Camera : Behaviour
    {
        // Set by the host, as the MainCamera tag of a scene does
        public static Camera main { get; set; }

        public float orthographicSize = 5;
    }
}
