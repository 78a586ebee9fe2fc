// Stand-in for the Unity engine's Transform: the hierarchy and positions, rotations and scales through the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale along with its parent and
    /// children, and computes world values by walking up the parent chain. Reparenting moves the
    /// game object between the scene roots and a parent's child list, and wakes or deactivates it
    /// when its active-in-hierarchy state changes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// This is private in this stub, while Unity exposes lossyScale as a public property.
        /// </summary>
        Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 _point)
        {
            return position + rotation * Vector3.Scale(lossyScale, _point);
        }

        public Vector3 InverseTransformPoint(Vector3 _point)
        {
            Vector3 s = lossyScale;
            return Vector3.Scale(Quaternion.Inverse(rotation) * (_point - position), new Vector3(1 / s.x, 1 / s.y, 1 / s.z));
        }

        // setting the parent keeps the world position and rotation, as in unity
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                bool was = gameObject.activeInHierarchy;
                Detach();
                parentTransform = value;
                if (value == null)
                {
                    PlayerLoop.roots.Add(gameObject);
                }
                else
                {
                    value.children.Add(this);
                }
                position = p;
                rotation = r;
                if (was != gameObject.activeInHierarchy)
                {
                    if (was)
                    {
                        PlayerLoop.Deactivate(gameObject);
                    }
                    else
                    {
                        PlayerLoop.Awaken(gameObject);
                    }
                }
            }
        }

        internal void Detach()
        {
            if (parentTransform == null)
            {
                PlayerLoop.roots.Remove(gameObject);
            }
            else
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = null;
        }

        public int childCount { get { return children.Count; } }

        public Transform Find(string _name)
        {
            Transform t = this;
            foreach (string part in _name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string _name)
        {
            return Find(_name);
        }

        public void LookAt(Transform _target)
        {
            Vector3 d = _target.position - position;
            if (d.magnitude > 1e-5f)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }

        public void Translate(Vector3 _translation)
        {
            position += rotation * _translation;
        }

        public void Rotate(Vector3 _eulerAngles)
        {
            localRotation = localRotation * Quaternion.Euler(_eulerAngles);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
