// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour, the parts attached to a GameObject. Draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public Component()
        {
        }

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.m_Transform : null; }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        internal override string GetName()
        {
            return m_GameObject != null ? m_GameObject.name : m_Name;
        }

        internal override void SetName(string a_Name)
        {
            if (m_GameObject != null)
            {
                m_GameObject.name = a_Name;
            }
            else
            {
                m_Name = a_Name ?? string.Empty;
            }
        }

        public bool CompareTag(string tag)
        {
            return m_GameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return m_GameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return m_GameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_GameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            m_GameObject.GetComponents(results);
        }

        public Component[] GetComponents(Type type)
        {
            return m_GameObject.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInChildren<T>(includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return m_GameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            m_GameObject.GetComponentsInChildren(includeInactive, results);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_GameObject.GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return m_GameObject.GetComponentInParent<T>(includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            return m_GameObject.GetComponentInParent(type, includeInactive);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            return m_GameObject.GetComponentsInParent<T>(includeInactive);
        }

        /// <summary>Calls the named method on every enabled MonoBehaviour of this object (as Unity's SendMessage).</summary>
        public void SendMessage(string methodName, object value = null)
        {
            Engine.Send(m_GameObject, methodName, value);
        }
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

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
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null && !m_Destroyed)
                {
                    Engine.SyncBehaviour(behaviour);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    /// <summary>Base of game scripts: receives messages (Awake, Start, Update...) and runs coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_StartQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            System.Reflection.MethodInfo method = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = method.Invoke(this, value == null ? null : new object[] { value }) as IEnumerator;
            return routine == null ? null : StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                Engine.StopCoroutine(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopAllCoroutines(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>A data object not attached to a GameObject.</summary>
    public class ScriptableObject : Object
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;

        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a non-abstract ScriptableObject.");
                return null;
            }
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(instance);
            Engine.RegisterScriptableObject(instance);
            Engine.AwakenScriptableObject(instance);
            return instance;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            return CreateInstance(Engine.FindTypeByName(className));
        }
    }
}
