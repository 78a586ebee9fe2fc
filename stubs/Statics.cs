// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Resources, PlayerPrefs, Debug and Physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Replaces Unity's static services with state driven by the host, which advances Time and
    /// Input one frame at a time through NextFrame and supplies the mouse, keys, resources and
    /// level builder that these classes read.
    /// </summary>
    public enum KeyCode
    {
        Escape,
        Menu,
        LeftArrow,
        RightArrow,
    }

    public enum ScreenOrientation
    {
        LandscapeLeft,
        LandscapeRight,
        Landscape = LandscapeLeft,
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
        Android,
    }

    // a fixed step a frame, scaled by timeScale as in unity
    public static class Time
    {
        internal static double scaledTime;
        static int frames;

        public static float timeScale = 1;
        public static float deltaTime { get { return Host.frameTime * timeScale; } }
        public static float time { get { return (float)scaledTime; } }
        /// <summary>
        /// Multiplies the frame count by the fixed step instead of measuring wall-clock time as
        /// Unity does, so it stays in step with the simulated frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return frames * Host.frameTime; } }

        internal static void NextFrame()
        {
            frames++;
            scaledTime += Host.frameTime * timeScale;
        }

        internal static void Reset()
        {
            frames = 0;
            scaledTime = 0;
            timeScale = 1;
        }
    }

    // the state the host set for this frame, and the one of the frame before for the Down/Up queries
    public static class Input
    {
        static Vector3 mouse;
        static bool down, wasDown;
        static Dictionary<KeyCode, bool> keys = new Dictionary<KeyCode, bool>(), oldKeys = new Dictionary<KeyCode, bool>();

        internal static void NextFrame()
        {
            wasDown = down;
            down = Host.mouseDown;
            mouse = Host.mousePosition;
            oldKeys = keys;
            keys = new Dictionary<KeyCode, bool>(Host.keys);
        }

        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector3 acceleration { get { return Host.acceleration; } }
        /// <summary>
        /// Only button 0 is reported here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int _button) { return _button == 0 && down; }
        public static bool GetMouseButtonDown(int _button) { return _button == 0 && down && !wasDown; }
        public static bool GetMouseButtonUp(int _button) { return _button == 0 && !down && wasDown; }

        public static bool GetKey(KeyCode _key)
        {
            bool held;
            return keys.TryGetValue(_key, out held) && held;
        }

        public static bool GetKeyDown(KeyCode _key)
        {
            bool held;
            return GetKey(_key) && !(oldKeys.TryGetValue(_key, out held) && held);
        }
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(string _name)
        {
            foreach (GameObject root in PlayerLoop.roots.ToArray())
            {
                Object.DestroyImmediate(root);
            }
            LoadLevelAdditive(_name);
        }

        public static void LoadLevelAdditive(string _name)
        {
            Host.Load(() => Host.levelBuilder(_name));
        }

        public static void OpenURL(string _url)
        {
            // Only logs the address, where Unity opens it.
            Debug.Log("open url: " + _url);
        }

        public static void Quit()
        {
            Debug.Log("application quit");
            Host.quitRequested = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string _path)
        {
            return Load(_path, typeof(Object));
        }

        public static Object Load(string _path, Type _type)
        {
            KeyValuePair<string, Object> found = Host.resources.Find(r => r.Key == _path && _type.IsInstanceOfType(r.Value));
            return found.Value;
        }

        public static Object[] LoadAll(string _path)
        {
            return Host.resources.FindAll(r => r.Key.StartsWith(_path + "/")).ConvertAll(r => r.Value).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and returns a new operation, where Unity frees assets that nothing
            // references.
            return new AsyncOperation();
        }
    }

    // kept in memory for the run
    public static class PlayerPrefs
    {
        static Dictionary<string, float> floats = new Dictionary<string, float>();

        public static float GetFloat(string _key)
        {
            float value;
            return floats.TryGetValue(_key, out value) ? value : 0;
        }

        public static void SetFloat(string _key, float _value)
        {
            floats[_key] = _value;
        }

        public static void DeleteAll()
        {
            floats.Clear();
        }
    }

    // to standard output
    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogWarning(object _message)
        {
            Console.WriteLine("Warning: " + _message);
        }

        public static void LogError(object _message)
        {
            Console.WriteLine("Error: " + _message);
        }
    }

    // rays against the active, enabled box colliders
    public static class Physics
    {
        public static bool Raycast(Ray _ray, out RaycastHit _hit)
        {
            _hit = new RaycastHit();
            _hit.distance = float.MaxValue;
            foreach (Component c in PlayerLoop.SceneComponents())
            {
                BoxCollider box = c as BoxCollider;
                float distance;
                if (box != null && box.enabled && box.gameObject.activeInHierarchy && box.Raycast(_ray, out distance) && distance < _hit.distance)
                {
                    _hit.distance = distance;
                    _hit.point = _ray.GetPoint(distance);
                    _hit.collider = box;
                }
            }
            return _hit.collider != null;
        }
    }
}
