// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns, with Unity's destroyed-is-null semantics. Draws nothing.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Base class of engine objects. A destroyed Object compares equal to null.</summary>
    public class Object
    {
        private static int s_NextInstanceID;
        private static readonly Dictionary<int, WeakReference<Object>> s_ByID = new Dictionary<int, WeakReference<Object>>();

        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal string m_Name = string.Empty;

        public Object()
        {
            AssignNewID();
        }

        internal void AssignNewID()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceID);
            lock (s_ByID)
            {
                s_ByID[m_InstanceID] = new WeakReference<Object>(this);
            }
        }

        /// <summary>Member-wise copy with a new instance ID (Instantiate of plain assets).</summary>
        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_Destroyed = false;
            copy.AssignNewID();
            return copy;
        }

        internal static Object FindByInstanceID(int a_ID)
        {
            lock (s_ByID)
            {
                WeakReference<Object> reference;
                Object target;
                if (s_ByID.TryGetValue(a_ID, out reference) && reference.TryGetTarget(out target) && !target.m_Destroyed)
                {
                    return target;
                }
            }
            return null;
        }

        internal static void ForgetInstanceID(int a_ID)
        {
            lock (s_ByID)
            {
                s_ByID.Remove(a_ID);
            }
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string a_Name)
        {
            m_Name = a_Name ?? string.Empty;
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        public override bool Equals(object a_Other)
        {
            Object other = a_Other as Object;
            if (a_Other != null && ReferenceEquals(other, null))
            {
                return false;
            }
            return this == other;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object a_Object)
        {
            return ReferenceEquals(a_Object, null) || a_Object.m_Destroyed;
        }

        public static bool operator ==(Object a_Left, Object a_Right)
        {
            bool leftNull = IsNull(a_Left);
            bool rightNull = IsNull(a_Right);
            if (leftNull || rightNull)
            {
                return leftNull && rightNull;
            }
            return ReferenceEquals(a_Left, a_Right);
        }

        public static bool operator !=(Object a_Left, Object a_Right)
        {
            return !(a_Left == a_Right);
        }

        public static implicit operator bool(Object a_Object)
        {
            return !IsNull(a_Object);
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, true, position, rotation);
        }

        // ---- Destroy ----

        /// <summary>Destroys at the end of the frame (or after a_Delay seconds of scaled time).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            if (IsNull(obj))
            {
                return;
            }
            // allowDestroyingAssets is ignored here and never passed on. Unity refuses to destroy
            // an asset, logging an error, unless that flag is true.
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = SceneManagement.SceneManager.DontDestroyOnLoadScene;
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T), false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object found in Engine.FindObjects(type, includeInactive))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in Engine.FindObjects(typeof(T), includeInactive))
            {
                result.Add((T)found);
            }
            return result.ToArray();
        }
    }
}
