// Stand-in for the Unity engine's built-in components and assets: Camera, colliders, Animation, audio, GUITexture, textures,
// ParticleSystem, TextAsset and the render settings. Nothing is drawn or heard: textures are blank, clips have a name and a length.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;

        // the first enabled camera tagged MainCamera
        public static Camera main
        {
            get
            {
                foreach (Component c in PlayerLoop.SceneComponents())
                {
                    Camera cam = c as Camera;
                    if (cam != null && cam.enabled && cam.gameObject.tag == "MainCamera" && cam.gameObject.activeInHierarchy)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 _position)
        {
            float tan = Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / (float)System.Math.Cos(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * _position.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * _position.y / Screen.height - 1) * tan;
            // The ray starts at the camera's position rather than on the near clip plane, as
            // Unity's does.
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class Collider : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 _position)
        {
            return bounds.ClosestPoint(_position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        // the world box around the turned and scaled collider
        public override Bounds bounds
        {
            get
            {
                Vector3 lo = transform.TransformPoint(center), hi = lo;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
                    lo = new Vector3(Mathf.Min(lo.x, corner.x), Mathf.Min(lo.y, corner.y), Mathf.Min(lo.z, corner.z));
                    hi = new Vector3(Mathf.Max(hi.x, corner.x), Mathf.Max(hi.y, corner.y), Mathf.Max(hi.z, corner.z));
                }
                return new Bounds((lo + hi) * 0.5f, hi - lo);
            }
        }

        internal bool Raycast(Ray _ray, out float _distance)
        {
            // in the box's own space the ray keeps its parameter
            Vector3 o = transform.InverseTransformPoint(_ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(_ray.origin + _ray.direction) - center - o;
            float near = 0, far = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1e-7f)
                {
                    if (Mathf.Abs(os[i]) > half[i])
                    {
                        _distance = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            _distance = near;
            return near <= far;
        }
    }

    // moves its transform; the one collision is the floor at height 0 it stands on
    public class CharacterController : Collider
    {
        /// <summary>
        /// Returns nothing, unlike Unity's Move, which returns the collision flags.
        /// </summary>
        public void Move(Vector3 _motion)
        {
            Vector3 p = transform.position + _motion;
            p.y = Mathf.Max(p.y, 0);
            transform.position = p;
        }
    }

    public enum WrapMode
    {
        Once,
        Loop,
    }

    public enum PlayMode
    {
        StopSameLayer,
        StopAll,
    }

    public class AnimationClip : Object
    {
        public float length = 1;
        public WrapMode wrapMode = WrapMode.Once;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float time;
        public float speed = 1;
        public float weight;
        public bool enabled;

        public float length { get { return clip.length; } }
    }

    // clips by name; a playing state's time advances each frame, and one that doesn't loop stops after its length
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        [SerializeField]
        List<AnimationClip> clips = new List<AnimationClip>();
        Dictionary<string, AnimationState> states;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips)
                    {
                        states[c.name] = new AnimationState { name = c.name, clip = c };
                    }
                }
                return states;
            }
        }

        public AnimationState this[string _name]
        {
            get
            {
                AnimationState s;
                return _name != null && States.TryGetValue(_name, out s) ? s : null;
            }
        }

        public void AddClip(AnimationClip _clip, string _newName)
        {
            if (_clip.name == _newName)
            {
                clips.Add(_clip);
            }
            States[_newName] = new AnimationState { name = _newName, clip = _clip };
        }

        public bool Play(string _name)
        {
            return Play(_name, PlayMode.StopSameLayer);
        }

        public bool Play(string _name, PlayMode _mode)
        {
            AnimationState s = this[_name];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + _name + " could not be played because it couldn't be found!");
                return false;
            }
            // The play mode is ignored: every other state stops, even with StopSameLayer, which in
            // Unity stops only states on the same layer.
            foreach (AnimationState other in States.Values)
            {
                other.enabled &= other == s;
            }
            if (!s.enabled)
            {
                s.time = 0;
            }
            s.enabled = true;
            s.weight = 1;
            return true;
        }

        public void CrossFade(string _name, float _fadeLength)
        {
            // The fade length is ignored and the clip starts at full weight at once, where Unity
            // fades it in over that time.
            Play(_name);
        }

        public void Blend(string _name, float _targetWeight)
        {
            AnimationState s = this[_name];
            if (s != null)
            {
                s.enabled = true;
                // The weight is set at once, where Unity moves it toward the target over a fade
                // time.
                s.weight = _targetWeight;
            }
        }

        public void Stop(string _name)
        {
            AnimationState s = this[_name];
            if (s != null)
            {
                s.enabled = false;
                s.time = 0;
            }
        }

        public bool IsPlaying(string _name)
        {
            AnimationState s = this[_name];
            return s != null && s.enabled;
        }

        internal void Advance(float _deltaTime)
        {
            foreach (AnimationState s in States.Values)
            {
                if (s.enabled)
                {
                    s.time += _deltaTime * s.speed;
                    if (s.clip.wrapMode != WrapMode.Loop && s.time >= s.length)
                    {
                        s.enabled = false;
                        s.time = 0;
                    }
                }
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States.Values).GetEnumerator();
        }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    // plays nothing; a clip that doesn't loop is over after its length (real time, as sound ignores timeScale)
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.realtimeSinceStartup < startedAt + clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Empty body: the clip is dropped, where Unity plays it once alongside the source's own
        /// clip.
        /// </summary>
        public void PlayOneShot(AudioClip _clip)
        {
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class GUILayer : Behaviour
    {
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = Color.gray;
    }

    // blank art with a size
    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int _width, int _height)
        {
            width = _width;
            height = _height;
        }
    }

    // counts what it emits; particles live startLifetime seconds
    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
        public float startLifetime = 1;
        float aliveUntil = -1;

        public void Emit(int _count)
        {
            // The count is ignored; any emission only keeps IsAlive true for startLifetime seconds
            // from now, where Unity emits that many particles.
            aliveUntil = Time.time + startLifetime;
        }

        public void Stop()
        {
            enableEmission = false;
        }

        public bool IsAlive()
        {
            // Only the lifetime of the last Emit counts, so enableEmission alone never keeps the
            // system alive, unlike Unity, where a playing system is alive.
            return Time.time < aliveUntil;
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public TextAsset(string _text)
        {
            text = _text;
        }
    }

    public class LightProbes : Object
    {
    }

    public static class LightmapSettings
    {
        public static LightProbes lightProbes;
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
        public static Color ambientLight;
    }
}
