// Stand-in for the Unity engine (UnityEngine), not Unity itself: objects, components and the
// messages that Unity sends them, with only the members that the game's scripts call and what the
// player needs to drive them. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub does not overload == for Object, so a destroyed object still
    /// compares non-null.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        internal bool destroyed;

        /// <summary>Clones a GameObject with copies of its components, as a prefab is instantiated.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be cloned in this stub; any other original gives a
            // NullReferenceException, while Unity's Instantiate also clones components.
            GameObject source = original as GameObject;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.tag = source.tag;
            clone.activeSelf = source.activeSelf;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.transform.localScale = source.transform.localScale;
            Dictionary<object, object> map = new Dictionary<object, object> { { source, clone } };
            map[source.transform] = clone.transform;
            List<Component> copies = new List<Component>();
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Each field is copied shallowly, so lists and arrays stay shared with the
                // original unless they are the original's own object or components; Unity instead
                // gives the clone its own copies of serialized collections.
                Component copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                MonoBehaviour mb = copy as MonoBehaviour;
                if (mb != null) { mb.awoken = false; mb.started = false; }
                clone.components.Add(copy);
                map[c] = copy;
                copies.Add(copy);
            }
            // References to the original's own object or components point at the clone's, as in Unity.
            foreach (Component copy in copies)
            {
                for (Type t = copy.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(copy);
                        object mapped;
                        if (value != null && !f.FieldType.IsValueType && map.TryGetValue(value, out mapped)) f.SetValue(copy, mapped);
                    }
                }
            }
            foreach (Component copy in copies) Engine.Awake(copy);
            return clone as T;
        }

        /// <summary>Takes a GameObject out of the scene, with its coroutines and pending Invokes.</summary>
        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once here, while Unity waits until after the current
            // frame's update. A component passed in throws InvalidCastException, while Unity
            // removes just that component.
            GameObject go = (GameObject)obj;
            go.destroyed = true;
            Engine.objects.Remove(go);
            Engine.StopRoutines(go);
        }

        /// <summary>The first component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                T found = go.activeInHierarchy ? go.GetComponent<T>() : null;
                if (found != null) return found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>A prefab: kept out of the scene's frames, lookups and physics.</summary>
        public bool isAsset;
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy { get { return activeSelf && !destroyed && !isAsset; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Awake(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                if (c is T) return c as T;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            return components.OfType<T>().ToArray();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                foreach (Component c in components.ToArray()) Engine.Awake(c);
            }
            else
            {
                Engine.StopRoutines(this);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine);
        }

        /// <summary>Starts the IEnumerator method of that name, looked up as Unity looks up messages.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            return Engine.StartRoutine(this, Engine.Send(this, methodName) as IEnumerator);
        }

        /// <summary>Calls the method of that name after the given seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.Later(this, methodName, time);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored in this stub, while Unity's AddComponent also adds the
        /// required component.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public override string ToString()
        {
            return text;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
    }

    /// <summary>A holder: there is no audio device, so Play plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public void Play()
        {
        }
    }

    public class Animator : Behaviour
    {
    }
}
