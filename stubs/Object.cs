// Stand-in for the Unity engine's Object: names, "destroyed equals null", Instantiate (copying what Unity serializes),
// Destroy/DestroyImmediate and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object _o) { return ReferenceEquals(_o, null) || _o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object _o) { return !IsNull(_o); }
        public override bool Equals(object _o) { return _o is Object ? this == (Object)_o : _o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object _original)
        {
            // Any Object that is neither a GameObject nor a Component fails this cast here, while
            // Unity's Instantiate also copies other Objects, such as ScriptableObjects.
            GameObject source = _original is Component ? ((Component)_original).gameObject : (GameObject)_original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneObject(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.localPosition = source.transform.position;
            clone.transform.localRotation = source.transform.rotation;
            PlayerLoop.Awaken(clone);
            return map[_original];
        }

        static GameObject CloneObject(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
        {
            GameObject go = new GameObject(_source.name, _parent);
            go.activeSelf = _source.activeSelf;
            go.tag = _source.tag;
            _map[_source] = go;
            _map[_source.transform] = go.transform;
            go.transform.localPosition = _source.transform.localPosition;
            go.transform.localRotation = _source.transform.localRotation;
            go.transform.localScale = _source.transform.localScale;
            foreach (Component c in _source.components)
            {
                if (!(c is Transform))
                {
                    _map[c] = go.AddComponentUnawoken(c.GetType());
                }
            }
            foreach (Transform child in _source.transform.children)
            {
                CloneObject(child.gameObject, go.transform, _map);
            }
            return go;
        }

        // what unity serializes: public and [SerializeField] fields that are not [NonSerialized], through the base classes
        static void CopyFields(object _from, object _to, Type _type, Dictionary<Object, Object> _map)
        {
            for (Type t = _type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                    {
                        f.SetValue(_to, CopyValue(f.GetValue(_from), _map));
                    }
                }
            }
        }

        static bool IsSerializable(Type _type)
        {
            if (_type.IsArray)
            {
                return IsSerializable(_type.GetElementType());
            }
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(_type.GetGenericArguments()[0]);
            }
            return _type.IsValueType || _type == typeof(string) || typeof(Object).IsAssignableFrom(_type)
                || (_type.IsClass && !typeof(Delegate).IsAssignableFrom(_type) && _type.IsDefined(typeof(SerializableAttribute), false));
        }

        static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            if (_value == null || _value is string || _value.GetType().IsValueType)
            {
                return _value;
            }
            Object o = _value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return _map.TryGetValue(o, out copy) ? copy : o;
            }
            if (_value is Array)
            {
                Array from = (Array)_value;
                Array to = Array.CreateInstance(from.GetType().GetElementType(), from.Length);
                for (int i = 0; i < from.Length; i++)
                {
                    to.SetValue(CopyValue(from.GetValue(i), _map), i);
                }
                return to;
            }
            if (_value is IList)
            {
                IList to = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in (IList)_value)
                {
                    to.Add(CopyValue(item, _map));
                }
                return to;
            }
            object result = Activator.CreateInstance(_value.GetType(), true);
            CopyFields(_value, result, _value.GetType(), _map);
            return result;
        }

        public static void Destroy(Object _obj)
        {
            if (_obj)
            {
                PlayerLoop.destroyQueue.Add(_obj);
            }
        }

        public static void DestroyImmediate(Object _obj)
        {
            if (!_obj)
            {
                return;
            }
            if (_obj is GameObject)
            {
                ((GameObject)_obj).DestroyTree();
            }
            else if (_obj is Component)
            {
                ((Component)_obj).DestroyComponent();
            }
            else
            {
                _obj.destroyed = true;
            }
        }

        public static void DestroyImmediate(Object _obj, bool _allowDestroyingAssets)
        {
            // The flag is ignored here. Unity refuses to destroy an asset unless it is true.
            DestroyImmediate(_obj);
        }

        public static Object FindObjectOfType(Type _type)
        {
            Object[] found = FindObjectsOfType(_type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type _type)
        {
            // Only components are searched, so asking for typeof(GameObject) finds nothing here,
            // unlike Unity.
            return PlayerLoop.SceneComponents().FindAll(c => _type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
