// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, with coroutines and their yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public Camera camera { get { return go.camera; } }
        public Animation animation { get { return go.animation; } }
        public AudioSource audio { get { return go.audio; } }
        public GUITexture guiTexture { get { return go.guiTexture; } }

        public Component GetComponent(Type _type) { return go.GetComponent(_type); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool _includeInactive) { return go.GetComponentsInChildren<T>(_includeInactive); }
        public void SendMessage(string _methodName, object _value) { go.SendMessage(_methodName, _value); }
        public void SendMessage(string _methodName, object _value, SendMessageOptions _options) { go.SendMessage(_methodName, _value, _options); }

        internal void DestroyComponent()
        {
            // Destroying a Transform silently does nothing here, where Unity refuses it with a
            // logged error.
            if (this is Transform)
            {
                return;
            }
            Behaviour b = this as Behaviour;
            if (b != null && b.enableCalled)
            {
                b.enableCalled = false;
                PlayerLoop.Call(this, "OnDisable", null);
            }
            if (awoken)
            {
                PlayerLoop.Call(this, "OnDestroy", null);
            }
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        internal bool enableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (!value && enableCalled)
                {
                    enableCalled = false;
                    PlayerLoop.Call(this, "OnDisable", null);
                }
                else if (value && awoken && gameObject.activeInHierarchy)
                {
                    enableCalled = true;
                    PlayerLoop.Call(this, "OnEnable", null);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = this;
            co.routine = _routine;
            PlayerLoop.coroutines.Add(co);
            PlayerLoop.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in PlayerLoop.coroutines)
            {
                co.done |= co.owner == this;
            }
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // done at once: the next frame goes on
    public class AsyncOperation : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int yieldFrame;
    }
}
