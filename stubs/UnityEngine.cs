// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events), which no registry serves: the members that
// src/ and the start call, working as the Unity player does. Sounds and links are printed, not played or opened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Object here has no overloaded equality, so a destroyed object still compares
    /// unequal to null.
    /// </summary>
    public class Object
    {
        [JsonIgnore]
        public string name { get; set; }
        internal bool destroyed;

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Every object of the original's hierarchy gets a copy first, so references inside it can point into the copy.
            Dictionary<object, object> copies = new Dictionary<object, object>();
            Collect(original as GameObject, copies);
            foreach (KeyValuePair<object, object> pair in copies.ToList())
            {
                CopyFields(pair.Key, pair.Value, copies);
            }
            // The clone keeps the original's name here, whereas Unity appends "(Clone)" to it.
            T clone = (T)copies[original];
            (clone as GameObject).transform.SetParent(parent);
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>().Where(behaviour => behaviour.gameObject.activeInHierarchy))
            {
                behaviour.Wake();
            }
            return clone;
        }

        /// <summary>
        /// Takes a GameObject and its children off the screen and out of the frames at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame and also accepts a component. Here
            // destruction is immediate, and anything other than a GameObject fails the cast.
            obj.destroyed = true;
            ((GameObject)obj).transform.Detach();
        }

        private static void Collect(GameObject gameObject, Dictionary<object, object> copies)
        {
            copies[gameObject] = RuntimeHelpers.GetUninitializedObject(gameObject.GetType());
            foreach (Component component in gameObject.components)
            {
                copies[component] = RuntimeHelpers.GetUninitializedObject(component.GetType());
            }
            foreach (Transform child in gameObject.transform)
            {
                Collect(child.gameObject, copies);
            }
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> copies)
        {
            for (Type type = from.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(to, Copy(field.GetValue(from), copies));
                }
            }
        }

        private static object Copy(object value, Dictionary<object, object> copies)
        {
            if (value is Object)
            {
                return copies.TryGetValue(value, out object copy) ? copy : value; // outside the hierarchy: the same asset or scene object
            }
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is IList list)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(Copy(item, copies));
                }
                return listCopy;
            }
            object clone = RuntimeHelpers.GetUninitializedObject(value.GetType()); // such as a button's own onClick
            CopyFields(value, clone, copies);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform)
            {
                // Inactive children are searched too, unlike Unity's default, which skips objects
                // that are not active.
                if (found == null)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }
            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal static List<MonoBehaviour> live = new List<MonoBehaviour>();
        internal bool started;

        internal void Wake()
        {
            started = false;
            live.Add(this);
            Send("Awake");
        }

        internal void Send(string message)
        {
            // Unity finds Awake, Start and Update by name, whatever their access.
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    /// <summary>
    /// Stand-in only: one frame of the Unity player, stepped by the start.
    /// </summary>
    public static class PlayerLoop
    {
        public static void Step()
        {
            foreach (MonoBehaviour behaviour in MonoBehaviour.live.Where(behaviour => behaviour.gameObject.activeInHierarchy).ToList())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                behaviour.Send("Update");
            }
            Input.released.Clear();
        }
    }

    public class GameObject : Object
    {
        public static List<GameObject> roots = new List<GameObject>(); // the scene's top objects, in the order they were made

        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            roots.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Activating an object here wakes nothing, unlike Unity, which sends Awake to
            // never-woken behaviours when their object first becomes active.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return transform.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; private set; }
        private List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            Detach();
            parent = newParent;
            if (parent == null)
            {
                GameObject.roots.Add(gameObject);
            }
            else
            {
                parent.children.Add(this);
            }
        }

        internal void Detach()
        {
            if (parent == null)
            {
                GameObject.roots.Remove(gameObject);
            }
            else
            {
                parent.children.Remove(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("PlayOneShot: " + clip.name);
        }
    }

    public static class Resources
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

        /// <summary>
        /// Reads every table file shipped under Resources/path beside the program.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).Order().Select(file => JsonSerializer.Deserialize<T>(File.ReadAllText(file), options)).ToArray();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    public enum KeyCode
    {
        Space
    }

    public static class Input
    {
        internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        /// <summary>
        /// Stand-in only: the start tells of a released key, which GetKeyUp shows for the next frame alone.
        /// </summary>
        public static void Release(KeyCode key)
        {
            released.Add(key);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This user's data folder for the program, made if missing; XDG_DATA_HOME points it elsewhere.
        /// </summary>
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "NPCGenerator")).FullName;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Unity's player ends the process after raising quitting. Here only the event is
            // raised and the program goes on.
            quitting?.Invoke();
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }
}
