// Stand-in for the Unity engine (UnityEngine): Transform, the position/rotation/scale hierarchy; world values are computed from the parents. Draws nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Position, rotation and scale of a GameObject relative to its parent; enumerates its children.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected internal Transform()
        {
        }

        // ---- Hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform current = this;
                while (current.m_Parent != null)
                {
                    current = current.m_Parent;
                }
                return current;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_Children[index];
        }

        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; current != null; current = current.m_Parent)
            {
                if (current == parent)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Finds a child by name, or by a "child/grandchild" path.</summary>
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, null) == false && parent.m_Destroyed)
            {
                parent = null;
            }
            if (parent == m_Parent)
            {
                return;
            }
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make a transform a child of itself or of one of its children.");
                return;
            }
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            bool wasLive = go.IsLive;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SceneManagement.SceneData oldScene = go.RootObject.m_Scene;
            Transform oldParent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            else
            {
                // A child that becomes a root stays in the scene of its former root.
                go.m_Scene = oldScene ?? SceneManagement.SceneManager.SceneForNewObjects;
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
            }
            bool nowActive = go.activeInHierarchy;
            bool nowLive = go.IsLive;
            if (wasActive != nowActive || wasLive != nowLive)
            {
                Engine.HierarchyActiveChanged(go, nowActive && nowLive);
            }
            Engine.ChildrenChanged(oldParent);
            Engine.ChildrenChanged(parent);
        }

        public IEnumerator GetEnumerator()
        {
            // The children are copied before enumerating, so reparenting or destroying children
            // inside a foreach still visits each of them, whereas Unity's enumerator reads
            // children by index and can skip some.
            return m_Children.ToArray().GetEnumerator();
        }

        // ---- Local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { m_LocalRotation = Quaternion.Euler(value); }
        }

        // ---- World values ----

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>World scale, ignoring the skew a rotated parent with non-uniform scale would give.</summary>
        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        // ---- Conversions ----

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 result = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
            return m_Parent == null ? result : m_Parent.TransformPoint(result);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return InverseScale(Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 result = m_LocalRotation * Vector3.Scale(m_LocalScale, vector);
            return m_Parent == null ? result : m_Parent.TransformVector(result);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 inParent = m_Parent == null ? vector : m_Parent.InverseTransformVector(vector);
            return InverseScale(Quaternion.Inverse(m_LocalRotation) * inParent);
        }

        private Vector3 InverseScale(Vector3 a_Value)
        {
            return new Vector3(SafeDivide(a_Value.x, m_LocalScale.x), SafeDivide(a_Value.y, m_LocalScale.y), SafeDivide(a_Value.z, m_LocalScale.z));
        }

        private static float SafeDivide(float a_Value, float a_Divisor)
        {
            return a_Divisor == 0f ? 0f : a_Value / a_Divisor;
        }
    }

    /// <summary>Exception the engine throws for misuse (e.g. a child index out of range).</summary>
    public class UnityException : System.Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }
    }
}
