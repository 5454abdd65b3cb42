// Stands in for the Unity engine: its objects, the scene that holds them, and the frames that the
// engine runs. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == only adds Unity's destroyed-is-null rule to reference equality.
    public class Object
    {
        private bool destroyed;

        public string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Unity throws on a null original, so a resource that failed to load shows here.
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return (Object)original.MemberwiseClone();
        }

        /* Takes the object out of the scene; a GameObject goes with its children and components. */
        public static void Destroy(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                GameObject.scene.Remove(gameObject);
                gameObject.transform.SetParent(null);
                foreach (Component component in gameObject.components)
                {
                    component.destroyed = true;
                }
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Destroy(child.gameObject);
                }
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keptOnLoad = true;
        }

        /* As in Unity, a destroyed object compares equal to null. */
        public static bool operator ==(Object x, Object y)
        {
            bool xIsNull = (object)x == null || x.destroyed;
            bool yIsNull = (object)y == null || y.destroyed;
            return xIsNull || yIsNull ? xIsNull && yIsNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        /* Every live object of the loaded scenes, in the order they were made. */
        internal static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();

        internal bool keptOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            this.tag = "Untagged";
            this.activeSelf = true;
            this.transform = new Transform();
            this.attach(this.transform);
            scene.Add(this);
        }

        public string tag { get; set; }

        public Transform transform { get; }

        public bool activeSelf { get; private set; }

        /* An object under an inactive parent counts as inactive. */
        internal bool activeInHierarchy
        {
            get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
        }

        /* Awake runs at once, as when Unity adds a component to an active object. */
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            this.attach(component);
            Engine.send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in this.components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return scene.Find(gameObject => gameObject.tag == tag && gameObject.activeInHierarchy);
        }

        private void attach(Component component)
        {
            component.gameObject = this;
            this.components.Add(component);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public string tag
        {
            get { return this.gameObject.tag; }
        }

        public T GetComponent<T>() where T : Component
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform parent;

        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public int childCount
        {
            get { return this.children.Count; }
        }

        /* The heading that eulerAngles gives: yaw about y, then pitch about x. */
        public Vector3 forward
        {
            get
            {
                float pitch = this.eulerAngles.x * MathF.PI / 180f;
                float yaw = this.eulerAngles.y * MathF.PI / 180f;
                return new Vector3(MathF.Cos(pitch) * MathF.Sin(yaw), -MathF.Sin(pitch), MathF.Cos(pitch) * MathF.Cos(yaw));
            }
        }

        public Transform GetChild(int index)
        {
            return this.children[index];
        }

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    /* The engine's own part, which only the host's side calls. */
    public static class Engine
    {
        internal static bool inFrame;

        /* Runs one frame of the given length: Start before a behaviour's first Update, then
         * Update, then LateUpdate, on every behaviour of an active object. */
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            inFrame = true;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.scene)
            {
                foreach (Component component in gameObject.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviours.Add(behaviour);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (running(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    send(behaviour, "Start");
                }
            }
            foreach (string message in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (running(behaviour))
                    {
                        send(behaviour, message);
                    }
                }
            }
            inFrame = false;
            SceneManagement.SceneManager.loadPendingScene();
        }

        /* Calls a message method, private as the scripts keep them, found by name as Unity does. */
        internal static void send(Component component, string message)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
        }

        private static bool running(MonoBehaviour behaviour)
        {
            // Objects made or destroyed during the frame don't break it.
            return behaviour != null && behaviour.gameObject.activeInHierarchy;
        }
    }
}
