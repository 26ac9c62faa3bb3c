// Stand-in for the Unity engine (UnityEngine): what Object.Instantiate does (copies a hierarchy with its components and serialized fields). Draws nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies GameObject hierarchies (with components), ScriptableObjects and plain assets.
    /// References that point inside the copied hierarchy are pointed at the copy.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object a_Original, Transform a_Parent, bool a_WorldPositionStays, bool a_HasPose, Vector3 a_Position, Quaternion a_Rotation)
        {
            if (Object.IsNull(a_Original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (!ReferenceEquals(a_Parent, null) && a_Parent.m_Destroyed)
            {
                a_Parent = null;
            }
            GameObject sourceObject = a_Original as GameObject;
            if (sourceObject == null && a_Original is Component)
            {
                sourceObject = ((Component)a_Original).gameObject;
            }
            if (sourceObject != null)
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                GameObject copy = CloneGameObject(sourceObject, a_Parent, a_WorldPositionStays, a_HasPose, a_Position, a_Rotation, map);
                return map[a_Original];
            }
            ScriptableObject sourceAsset = a_Original as ScriptableObject;
            if (sourceAsset != null)
            {
                ScriptableObject copy = (ScriptableObject)Serialization.CreateInstance(sourceAsset.GetType());
                Serialization.CopyFields(sourceAsset, copy, null, 0);
                copy.m_Name = sourceAsset.m_Name + "(Clone)";
                Engine.RegisterScriptableObject(copy);
                Engine.AwakenScriptableObject(copy);
                return copy;
            }
            Object plain = a_Original.ShallowCopy();
            plain.m_Name = a_Original.m_Name + "(Clone)";
            return plain;
        }

        private static GameObject CloneGameObject(GameObject a_Source, Transform a_Parent, bool a_WorldPositionStays, bool a_HasPose, Vector3 a_Position, Quaternion a_Rotation, Dictionary<Object, Object> a_Map)
        {
            Vector3 sourcePosition = a_Source.m_Transform.position;
            Quaternion sourceRotation = a_Source.m_Transform.rotation;

            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(a_Source, a_Map, pairs);
            root.m_Name = a_Source.m_Name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyComponent(pair.Key, pair.Value, a_Map);
            }

            Transform transform = root.m_Transform;
            if (a_Parent != null)
            {
                transform.m_Parent = a_Parent;
                a_Parent.m_Children.Add(transform);
                if (a_WorldPositionStays && !a_HasPose)
                {
                    transform.position = sourcePosition;
                    transform.rotation = sourceRotation;
                }
            }
            else if (!a_HasPose)
            {
                transform.m_LocalPosition = sourcePosition;
                transform.m_LocalRotation = sourceRotation;
            }
            if (a_HasPose)
            {
                transform.position = a_Position;
                transform.rotation = a_Rotation;
            }

            if (root.activeInHierarchy && root.IsLive)
            {
                Engine.HierarchyActiveChanged(root, true);
            }
            Engine.ChildrenChanged(a_Parent);
            return root;
        }

        private static GameObject CloneTree(GameObject a_Source, Dictionary<Object, Object> a_Map, List<KeyValuePair<Component, Component>> a_Pairs)
        {
            GameObject copy = new GameObject(a_Source.m_Name, true);
            copy.m_ActiveSelf = a_Source.m_ActiveSelf;
            copy.layer = a_Source.layer;
            copy.tag = a_Source.tag;
            copy.isStatic = a_Source.isStatic;
            a_Map[a_Source] = copy;

            Transform sourceTransform = a_Source.m_Transform;
            Transform copyTransform = copy.m_Transform;
            if (sourceTransform.GetType() != typeof(Transform))
            {
                // A RectTransform (or other Transform subclass) is copied as its own type.
                Transform replacement = (Transform)Serialization.CreateInstance(sourceTransform.GetType());
                replacement.m_GameObject = copy;
                copy.m_Components[0] = replacement;
                copy.m_Transform = replacement;
                copyTransform = replacement;
                a_Pairs.Add(new KeyValuePair<Component, Component>(sourceTransform, replacement));
            }
            copyTransform.m_LocalPosition = sourceTransform.m_LocalPosition;
            copyTransform.m_LocalRotation = sourceTransform.m_LocalRotation;
            copyTransform.m_LocalScale = sourceTransform.m_LocalScale;
            a_Map[sourceTransform] = copyTransform;

            foreach (Component component in a_Source.m_Components.ToArray())
            {
                if (component is Transform || component.m_Destroyed)
                {
                    continue;
                }
                Component componentCopy = (Component)Serialization.CreateInstance(component.GetType());
                copy.AttachComponent(componentCopy);
                a_Map[component] = componentCopy;
                a_Pairs.Add(new KeyValuePair<Component, Component>(component, componentCopy));
            }

            foreach (Transform child in sourceTransform.m_Children.ToArray())
            {
                if (child.m_Destroyed)
                {
                    continue;
                }
                GameObject childCopy = CloneTree(child.m_GameObject, a_Map, a_Pairs);
                childCopy.m_Transform.m_Parent = copyTransform;
                copyTransform.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        private static void CopyComponent(Component a_Source, Component a_Copy, Dictionary<Object, Object> a_Map)
        {
            Behaviour sourceBehaviour = a_Source as Behaviour;
            if (sourceBehaviour != null)
            {
                ((Behaviour)a_Copy).m_Enabled = sourceBehaviour.m_Enabled;
            }
            Serialization.CopyFields(a_Source, a_Copy, a_Map, 0);
        }
    }
}
