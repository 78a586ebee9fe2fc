// Stand-in for the Unity engine's player loop: the scene, the MonoBehaviour messages (Awake, OnEnable, Start, Update,
// OnDisable, OnDestroy and messages sent by name), coroutines and deferred destruction; and Host, the part the host program plays
// (Unity's scene and prefab files, the device's input and the frame clock).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static int loading;
        internal static int frame;
        static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

        internal static List<GameObject> Tree(GameObject _root)
        {
            List<GameObject> result = new List<GameObject>();
            AddTree(_root, result);
            return result;
        }

        static void AddTree(GameObject _go, List<GameObject> _result)
        {
            _result.Add(_go);
            foreach (Transform child in _go.transform.children.ToArray())
            {
                AddTree(child.gameObject, _result);
            }
        }

        internal static List<Component> SceneComponents()
        {
            List<Component> result = new List<Component>();
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Tree(root))
                {
                    result.AddRange(go.components);
                }
            }
            return result;
        }

        // the most derived declaration of that name, as unity finds it: one taking the value, or none
        static MethodInfo FindMethod(Type _type, string _name, object _value)
        {
            string key = _type.FullName + "." + _name;
            MethodInfo[] found;
            if (!methods.TryGetValue(key, out found))
            {
                found = new MethodInfo[0];
                for (Type t = _type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                {
                    found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        m => m.Name == _name && m.GetParameters().Length <= 1);
                }
                methods[key] = found;
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && _value != null && p[0].ParameterType.IsInstanceOfType(_value))
                {
                    return m;
                }
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 0 || (_value == null && !p[0].ParameterType.IsValueType))
                {
                    return m;
                }
            }
            return null;
        }

        internal static bool Call(Component _c, string _name, object _value)
        {
            object result;
            return Call(_c, _name, _value, out result);
        }

        internal static bool Call(Component _c, string _name, object _value, out object _result)
        {
            _result = null;
            MethodInfo m = _c is MonoBehaviour ? FindMethod(_c.GetType(), _name, _value) : null;
            if (m == null)
            {
                return false;
            }
            try
            {
                _result = m.Invoke(_c, m.GetParameters().Length == 1 ? new object[] { _value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("Exception in " + _c.GetType().Name + "." + _name + ": " + e.InnerException);
            }
            return true;
        }

        // Awake for components not awake yet and OnEnable for enabled ones, on every object of the tree that is active
        internal static void Awaken(GameObject _go)
        {
            if (loading > 0 || !_go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _go.components.ToArray())
            {
                if (c.destroyed || !_go.activeInHierarchy)
                {
                    continue;
                }
                if (!c.awoken)
                {
                    c.awoken = true;
                    Call(c, "Awake", null);
                }
                Behaviour b = c as Behaviour;
                if (b != null && b.enabled && !b.enableCalled && !b.destroyed && _go.activeInHierarchy)
                {
                    b.enableCalled = true;
                    Call(b, "OnEnable", null);
                }
            }
            foreach (Transform child in _go.transform.children.ToArray())
            {
                Awaken(child.gameObject);
            }
        }

        // OnDisable for the tree's enabled components, and their coroutines end
        internal static void Deactivate(GameObject _go)
        {
            foreach (GameObject go in Tree(_go))
            {
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.enableCalled && !go.activeInHierarchy)
                    {
                        b.enableCalled = false;
                        Call(b, "OnDisable", null);
                    }
                }
                foreach (Coroutine co in coroutines)
                {
                    co.done |= co.owner.gameObject == go && !go.activeInHierarchy;
                }
            }
        }

        internal static void Step(Coroutine _co)
        {
            bool more = false;
            try
            {
                more = _co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError("Exception in coroutine of " + _co.owner.GetType().Name + ": " + e);
            }
            if (!more)
            {
                _co.done = true;
                return;
            }
            _co.wait = _co.routine.Current;
            _co.yieldFrame = frame;
            if (_co.wait is WaitForSeconds)
            {
                _co.resumeAt = Time.scaledTime + ((WaitForSeconds)_co.wait).seconds;
            }
        }

        static void ResumeCoroutines(bool _endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || _endOfFrame != co.wait is WaitForEndOfFrame || (!_endOfFrame && co.yieldFrame == frame))
                {
                    continue;
                }
                bool ready = co.wait is WaitForSeconds ? Time.scaledTime + 1e-4 >= co.resumeAt : !(co.wait is Coroutine) || ((Coroutine)co.wait).done;
                if (ready)
                {
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done || !co.owner);
        }

        internal static void Frame()
        {
            frame++;
            Input.NextFrame();
            Time.NextFrame();

            bool started = true;
            while (started)
            {
                started = false;
                foreach (Component c in SceneComponents())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = started = true;
                        object result;
                        Call(mb, "Start", null, out result);
                        if (result is IEnumerator)
                        {
                            mb.StartCoroutine((IEnumerator)result);
                        }
                    }
                }
            }

            // Start and Update are the only per-frame messages this loop sends. Unity also sends
            // FixedUpdate and LateUpdate, and no MonoBehaviour receives those here.
            foreach (Component c in SceneComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, "Update", null);
                }
            }

            ResumeCoroutines(false);

            foreach (Component c in SceneComponents())
            {
                Animation a = c as Animation;
                if (a != null && a.enabled && a.gameObject.activeInHierarchy)
                {
                    a.Advance(Time.deltaTime);
                }
            }

            // destroyed after the updates and before the frame is drawn; WaitForEndOfFrame comes after drawing
            Object[] queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in queue)
            {
                Object.DestroyImmediate(o);
            }

            ResumeCoroutines(true);
        }
    }

    // what the host program does in unity's place: it builds the scenes and prefabs (unity's files), feeds the input and steps the frames
    public static class Host
    {
        public const float frameTime = 1f / 60;

        // builds the objects of the level of that name (Application.LoadLevel and LoadLevelAdditive call it)
        public static Action<string> levelBuilder;
        public static bool quitRequested;

        internal static Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>();
        internal static Vector3 mousePosition;
        internal static bool mouseDown;
        internal static Vector3 acceleration;
        internal static List<KeyValuePair<string, Object>> resources = new List<KeyValuePair<string, Object>>();

        // builds objects as a scene loads: Awake and OnEnable come after all of them are built
        public static void Load(Action _build)
        {
            PlayerLoop.loading++;
            try
            {
                _build();
            }
            finally
            {
                PlayerLoop.loading--;
            }
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                PlayerLoop.Awaken(root);
            }
        }

        // turns a tree built inside Load into a prefab: out of the scene, copied by Instantiate
        public static T Prefab<T>(T _prefab) where T : Object
        {
            GameObject go = _prefab is Component ? (_prefab as Component).gameObject : _prefab as GameObject;
            go.transform.Detach();
            go.isPrefab = true;
            return _prefab;
        }

        // an asset Resources.Load and Resources.LoadAll find under that path
        public static void AddResource(string _path, Object _asset)
        {
            resources.Add(new KeyValuePair<string, Object>(_path, _asset));
        }

        public static void SetMouse(Vector3 _position, bool _down)
        {
            mousePosition = _position;
            mouseDown = _down;
        }

        public static void SetKey(KeyCode _key, bool _down)
        {
            keys[_key] = _down;
        }

        public static void SetAcceleration(Vector3 _acceleration)
        {
            acceleration = _acceleration;
        }

        public static void Frame()
        {
            PlayerLoop.Frame();
        }

        // ends the scene as quitting does (OnDisable, OnDestroy), and forgets the assets, the input, the clock and the news
        public static void Reset()
        {
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                Object.DestroyImmediate(root);
            }
            PlayerLoop.roots.Clear();
            PlayerLoop.coroutines.Clear();
            PlayerLoop.destroyQueue.Clear();
            resources.Clear();
            keys.Clear();
            mouseDown = false;
            acceleration = Vector3.zero;
            quitRequested = false;
            NewsSystem.visible = false;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            Random.seed = 0;
        }
    }
}
