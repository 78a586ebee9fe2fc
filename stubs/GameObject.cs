// Stand-in for the Unity engine's GameObject: components, active state, lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isPrefab;
        Transform trans;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name) : this(_name, null)
        {
        }

        internal GameObject(string _name, Transform _parent)
        {
            name = _name;
            activeSelf = true;
            trans = new Transform();
            trans.go = this;
            components.Add(trans);
            if (_parent == null)
            {
                PlayerLoop.roots.Add(this);
            }
            else
            {
                trans.parentTransform = _parent;
                _parent.children.Add(trans);
            }
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (trans.parent == null ? !isPrefab : trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool _value)
        {
            if (activeSelf == _value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf = _value;
            if (was != activeInHierarchy)
            {
                if (_value)
                {
                    PlayerLoop.Awaken(this);
                }
                else
                {
                    PlayerLoop.Deactivate(this);
                }
            }
        }

        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

        public Component GetComponent(Type _type)
        {
            foreach (Component c in components)
            {
                if (_type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in PlayerLoop.Tree(this))
            {
                if (_includeInactive || go.activeInHierarchy)
                {
                    result.AddRange(go.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            Component c = AddComponentUnawoken(_type);
            PlayerLoop.Awaken(this);
            return c;
        }

        internal Component AddComponentUnawoken(Type _type)
        {
            Component c = (Component)Activator.CreateInstance(_type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        public void SendMessage(string _methodName)
        {
            SendMessage(_methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string _methodName, object _value)
        {
            SendMessage(_methodName, _value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string _methodName, object _value, SendMessageOptions _options)
        {
            if (!Receive(_methodName, _value) && _options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + _methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string _methodName)
        {
            // Nothing is logged when no object receives the message, whereas Unity's
            // BroadcastMessage requires a receiver by default and logs an error.
            foreach (GameObject go in PlayerLoop.Tree(this))
            {
                if (go.activeInHierarchy)
                {
                    go.Receive(_methodName, null);
                }
            }
        }

        bool Receive(string _methodName, object _value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                received |= PlayerLoop.Call(c, _methodName, _value);
            }
            return received;
        }

        public static GameObject Find(string _name)
        {
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                foreach (GameObject go in PlayerLoop.Tree(root))
                {
                    // Compares whole names only, so a slash-separated path, which Unity follows
                    // down the hierarchy, matches no object unless one is named with that exact
                    // string.
                    if (go.name == _name && go.activeInHierarchy)
                    {
                        return go;
                    }
                }
            }
            return null;
        }

        internal void DestroyTree()
        {
            List<GameObject> tree = PlayerLoop.Tree(this);
            PlayerLoop.Deactivate(this);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c.awoken)
                    {
                        PlayerLoop.Call(c, "OnDestroy", null);
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            trans.Detach();
        }
    }
}
