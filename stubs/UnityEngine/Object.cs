// Stand-in for the Unity engine: objects, components, messages and the host's fixed step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a || !b) ? (!a && !b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes effect at once, unlike Unity, which delays destruction to the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                {
                    Destroy(c);
                }
                go.destroyed = true;
                GameObject.all.Remove(go);
            }
            else if (obj is Component c && !c.destroyed)
            {
                if (c.gameObject.activeSelf)
                {
                    c.Send("OnDisable");
                }
                c.Send("OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Also returns components on inactive objects, unlike Unity's default, which skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject obj in GameObject.all)
            {
                T c = obj.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Only a GameObject works here; Unity also accepts a component and keeps its whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        // Makes a new object with the prefab's components.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject prefab = original as GameObject;
            GameObject obj = new GameObject(prefab.name);
            obj.transform.parent = parent;
            foreach (Type t in prefab.prefabTypes)
            {
                obj.AddComponent(t);
            }
            return obj as T;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal Type[] prefabTypes;
        internal bool kept;
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                all.Add(this);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                foreach (Component c in components.ToArray())
                {
                    c.Send(value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            c.Send("Awake");
            if (activeSelf)
            {
                c.Send("OnEnable");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        // Calls a message method such as FixedUpdate when a behaviour has one.
        internal void Send(string message)
        {
            MethodInfo m = this is MonoBehaviour ? GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (m != null)
            {
                m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: setting parent moves nothing, unlike Unity, where world position follows
        /// the parent.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;
    }

    public class SpriteRenderer : Component { }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        // Reads Resources/<path>.* beside the program; a .prefab lists one component type a line.
        public static T Load<T>(string path) where T : Object
        {
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string[] files = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileName(file) + ".*");
            if (files.Length == 0)
            {
                return null;
            }
            string text = System.IO.File.ReadAllText(files[0]);
            if (typeof(T) == typeof(TextAsset))
            {
                return new TextAsset { name = path, text = text } as T;
            }
            GameObject prefab = new GameObject(path, false);
            List<Type> types = new List<Type>();
            foreach (string line in text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (asm.GetType(line) != null)
                    {
                        types.Add(asm.GetType(line));
                    }
                }
            }
            prefab.prefabTypes = types.ToArray();
            return prefab as T;
        }
    }

    /// <summary>
    /// Stand-in only: does the host's part of one fixed step.
    /// </summary>
    public static class Engine
    {
        public static void Step()
        {
            Each(c => c.Send("FixedUpdate"));
            Each(c => (c as Rigidbody2D)?.Step());
            Each(c => c.Send("LateUpdate"));
        }

        static void Each(Action<Component> action)
        {
            foreach (GameObject obj in GameObject.all.ToArray())
            {
                foreach (Component c in obj.components.ToArray())
                {
                    if (c && obj.activeSelf)
                    {
                        action(c);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // No scene files exist: loading a scene destroys every object not kept.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject obj in GameObject.all.ToArray())
            {
                if (!obj.kept)
                {
                    Object.Destroy(obj);
                }
            }
        }
    }
}
