// A plain stand-in for the Unity engine, which is not rebuilt: the scene's objects, their components and the frame loop
// that the host drives.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A new object in the scene, with copies of the original's components and their fields.
        public static Object Instantiate(Object original)
        {
            GameObject prefab = (GameObject)original;
            GameObject copy = new GameObject { name = prefab.name };
            copy.components.Clear();
            foreach (Component component in prefab.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            GameObject.scene.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        // The objects of the scene, in the order they were made.
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            AddComponent<Transform>();
            scene.Add(this);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        // The engine's clock: seconds since the scene began.
        public static float clock;
        static readonly List<KeyValuePair<float, System.Action>> invokes = new List<KeyValuePair<float, System.Action>>();
        bool started;

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, System.Action>(clock + time, () => Call(methodName)));
        }

        // A new scene: no objects, no Invoke calls waiting, the clock at 0.
        public static void NewScene()
        {
            GameObject.scene.Clear();
            invokes.Clear();
            clock = 0;
        }

        // One frame: Start once before a behaviour's first Update, then Update, then the Invoke calls that are due;
        // the mouse buttons set for this frame are then released.
        public static void Frame(float seconds)
        {
            clock += seconds;
            List<MonoBehaviour> behaviours = GameObject.scene.Where(g => g.activeSelf)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
                behaviour.Call("Update");
            foreach (KeyValuePair<float, System.Action> due in invokes.Where(i => i.Key <= clock).ToList())
            {
                invokes.Remove(due);
                due.Value();
            }
            Input.buttonDown = Input.buttonUp = -1;
        }

        // Calls the behaviour's method by name, as the engine does; an error is logged and the frame goes on.
        void Call(string method)
        {
            if (!GameObject.scene.Contains(gameObject))
                return;
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
