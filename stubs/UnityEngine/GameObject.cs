// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components in a transform hierarchy. Draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>An object in a scene: a Transform plus components, active or not.</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        /// <summary>Set on the root of a prefab the host builds in code: the hierarchy gets no messages.</summary>
        internal bool m_IsPrefab;
        /// <summary>Scene of a root object (children use their root's).</summary>
        internal SceneData m_Scene;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string a_Name, bool a_Register)
        {
            m_Name = a_Name ?? string.Empty;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Scene = SceneManager.SceneForNewObjects;
            Engine.RegisterGameObject(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Destroyed)
                {
                    return false;
                }
                Transform parent = m_Transform.m_Parent;
                return parent == null || parent.m_GameObject.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        internal GameObject RootObject
        {
            get { return m_Transform.root.m_GameObject; }
        }

        /// <summary>True when the object belongs to a prefab (asset) hierarchy and is not in any scene.</summary>
        internal bool IsAsset
        {
            get { return RootObject.m_IsPrefab; }
        }

        /// <summary>True when scripts on this object take part in the frame (not destroyed, not an asset).</summary>
        internal bool IsLive
        {
            get { return !m_Destroyed && !IsAsset; }
        }

        /// <summary>
        /// Compares the tag as a plain string and never checks that the tag is defined, so an
        /// undefined tag just gives false here, unlike Unity, which reports an error for an
        /// undefined tag.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool nowActive = activeInHierarchy;
            if (wasActive != nowActive)
            {
                Engine.HierarchyActiveChanged(this, nowActive);
            }
        }

        // ---- Components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
            {
                Debug.LogError("Cannot add a component to a destroyed GameObject.");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ReplaceTransform(componentType);
            }
            if (Attribute.IsDefined(componentType, typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added to the game object!");
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required != null && GetComponent(required) == null && !required.IsAbstract && !required.IsInterface)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            if (!Serialization.IsEngineType(componentType))
            {
                Serialization.FillDefaults(component);
            }
            AttachComponent(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                Engine.SyncBehaviour(behaviour);
            }
            return component;
        }

        /// <summary>AddComponent of a Transform subclass (RectTransform) replaces the Transform, as Unity does.</summary>
        private Transform ReplaceTransform(Type a_Type)
        {
            if (a_Type.IsInstanceOfType(m_Transform))
            {
                return m_Transform;
            }
            Transform old = m_Transform;
            Transform replacement = (Transform)Activator.CreateInstance(a_Type, true);
            replacement.m_GameObject = this;
            replacement.m_LocalPosition = old.m_LocalPosition;
            replacement.m_LocalRotation = old.m_LocalRotation;
            replacement.m_LocalScale = old.m_LocalScale;
            replacement.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = replacement;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = replacement;
                replacement.m_Children.Add(child);
            }
            old.m_Children.Clear();
            m_Components[m_Components.IndexOf(old)] = replacement;
            m_Transform = replacement;
            old.m_Destroyed = true;
            return replacement;
        }

        /// <summary>Attaches a component without sending messages (used by AddComponent and Instantiate).</summary>
        internal void AttachComponent(Component a_Component)
        {
            a_Component.m_GameObject = this;
            m_Components.Add(a_Component);
            Engine.RegisterComponent(a_Component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in m_Components)
            {
                if (component.m_Destroyed)
                {
                    continue;
                }
                for (Type t = component.GetType(); t != null; t = t.BaseType)
                {
                    if (t.Name == type || t.FullName == type)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            CollectOwn(typeof(T), results);
        }

        private void CollectOwn<T>(Type a_Type, List<T> a_Results)
        {
            foreach (Component component in m_Components)
            {
                if (!component.m_Destroyed && a_Type.IsInstanceOfType(component))
                {
                    a_Results.Add((T)(object)component);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = GetComponent(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                Component found = child.m_GameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(typeof(T), includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren<T>(Type a_Type, bool a_IncludeInactive, List<T> a_Results)
        {
            if (!a_IncludeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(a_Type, a_Results);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.m_GameObject.CollectInChildren(a_Type, a_IncludeInactive, a_Results);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform current = m_Transform; current != null; current = current.m_Parent)
            {
                GameObject go = current.m_GameObject;
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                Component found = go.GetComponent(type);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ---- Static ----

        /// <summary>Finds an active GameObject by name, or by a "parent/child" path.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/", StringComparison.Ordinal);
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform current = go.m_Transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    current = current.m_Parent;
                    if (current == null || current.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && rooted && current.m_Parent != null)
                {
                    match = false;
                }
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// This stub gives the object only a MeshFilter and a MeshRenderer, and only when those
        /// types exist in this assembly. It assigns no mesh and adds no collider, unlike Unity,
        /// which gives each primitive its mesh and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            foreach (string typeName in new string[] { "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer" })
            {
                Type componentType = typeof(GameObject).Assembly.GetType(typeName);
                if (componentType != null && typeof(Component).IsAssignableFrom(componentType))
                {
                    go.AddComponent(componentType);
                }
            }
            return go;
        }
    }
}
