// Stand-in for the Unity engine (UnityEngine): the serialization rules shared by Instantiate, JsonUtility and Resources (which fields Unity saves). Draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Which fields Unity serializes: for game types, public or [SerializeField] instance fields that are
    /// not [NonSerialized], readonly or const, of a serializable type; for the engine's own types (this
    /// assembly), every instance field that is not [NonSerialized].
    /// </summary>
    internal static class Serialization
    {
        internal const int MaxDepth = 10;

        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type a_Type)
        {
            return a_Type.Assembly == typeof(Serialization).Assembly;
        }

        private static bool IsCoreBase(Type a_Type)
        {
            return a_Type == typeof(Object) || a_Type == typeof(Component) || a_Type == typeof(Behaviour)
                || a_Type == typeof(MonoBehaviour) || a_Type == typeof(ScriptableObject) || a_Type == typeof(Transform)
                || a_Type == typeof(GameObject) || a_Type == typeof(object) || a_Type == typeof(ValueType);
        }

        /// <summary>Serialized fields of a type, base classes first (Object/Component internals excluded).</summary>
        internal static FieldInfo[] GetFields(Type a_Type)
        {
            FieldInfo[] result;
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(a_Type, out result))
                {
                    return result;
                }
            }
            List<Type> chain = new List<Type>();
            for (Type type = a_Type; type != null && !IsCoreBase(type); type = type.BaseType)
            {
                chain.Insert(0, type);
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            foreach (Type type in chain)
            {
                bool engine = IsEngineType(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsNotSerialized || field.IsLiteral)
                    {
                        continue;
                    }
                    if (engine)
                    {
                        fields.Add(field);
                        continue;
                    }
                    if (field.IsInitOnly)
                    {
                        continue;
                    }
                    bool marked = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                    if (marked && IsSerializableType(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            result = fields.ToArray();
            lock (s_Fields)
            {
                s_Fields[a_Type] = result;
            }
            return result;
        }

        internal static bool IsListType(Type a_Type)
        {
            return a_Type.IsGenericType && a_Type.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Element type of an array or List, or null.</summary>
        internal static Type ElementType(Type a_Type)
        {
            if (a_Type.IsArray)
            {
                return a_Type.GetArrayRank() == 1 ? a_Type.GetElementType() : null;
            }
            return IsListType(a_Type) ? a_Type.GetGenericArguments()[0] : null;
        }

        internal static bool IsSerializableType(Type a_Type)
        {
            return IsSerializableType(a_Type, true);
        }

        private static bool IsSerializableType(Type a_Type, bool a_AllowCollection)
        {
            // decimal counts as serializable here, so public decimal fields are copied like other
            // fields. Unity's serializer does not save decimal fields.
            if (a_Type.IsPrimitive || a_Type == typeof(string) || a_Type.IsEnum || a_Type == typeof(decimal))
            {
                return a_Type != typeof(IntPtr) && a_Type != typeof(UIntPtr);
            }
            if (typeof(Object).IsAssignableFrom(a_Type))
            {
                return true;
            }
            Type element = ElementType(a_Type);
            if (element != null)
            {
                return a_AllowCollection && IsSerializableType(element, false);
            }
            if (a_Type.IsArray || a_Type.IsInterface || a_Type.IsAbstract || a_Type.IsPointer || typeof(Delegate).IsAssignableFrom(a_Type))
            {
                return false;
            }
            if (a_Type.Namespace != null && a_Type.Namespace.StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            if (IsEngineType(a_Type))
            {
                return a_Type.IsValueType || a_Type.IsDefined(typeof(SerializableAttribute), false) || a_Type.GetConstructor(Type.EmptyTypes) != null;
            }
            return a_Type.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static object CreateInstance(Type a_Type)
        {
            if (a_Type.IsValueType)
            {
                return Activator.CreateInstance(a_Type);
            }
            try
            {
                return Activator.CreateInstance(a_Type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(a_Type);
            }
        }

        /// <summary>
        /// What Unity's serializer leaves after loading a scene: serialized strings are "" not null,
        /// lists and arrays exist, serializable class fields hold an instance.
        /// </summary>
        internal static void FillDefaults(object a_Target, int a_Depth = 0)
        {
            if (a_Target == null || a_Depth > 7)
            {
                return;
            }
            foreach (FieldInfo field in GetFields(a_Target.GetType()))
            {
                Type type = field.FieldType;
                if (typeof(Object).IsAssignableFrom(type) || type.IsValueType)
                {
                    continue;
                }
                object value = field.GetValue(a_Target);
                if (value != null)
                {
                    if (!IsEngineType(a_Target.GetType()) && ElementType(type) == null && type != typeof(string))
                    {
                        FillDefaults(value, a_Depth + 1);
                    }
                    continue;
                }
                if (IsEngineType(a_Target.GetType()) && !IsEngineType(type))
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    field.SetValue(a_Target, string.Empty);
                }
                else if (type.IsArray)
                {
                    field.SetValue(a_Target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (IsListType(type))
                {
                    field.SetValue(a_Target, Activator.CreateInstance(type));
                }
                else if (IsSerializableType(type) && !type.IsAbstract)
                {
                    object instance = CreateInstance(type);
                    FillDefaults(instance, a_Depth + 1);
                    field.SetValue(a_Target, instance);
                }
            }
        }

        /// <summary>
        /// Deep copy of a serialized value: Objects are remapped through a_Map (or kept), lists, arrays
        /// and serializable classes are copied.
        /// </summary>
        internal static object DeepCopy(object a_Value, IDictionary<Object, Object> a_Map, int a_Depth)
        {
            if (a_Value == null)
            {
                return null;
            }
            Object asObject = a_Value as Object;
            if (asObject != null)
            {
                Object mapped;
                if (a_Map != null && a_Map.TryGetValue(asObject, out mapped))
                {
                    return mapped;
                }
                return asObject;
            }
            Type type = a_Value.GetType();
            if (type.IsPrimitive || type.IsEnum || a_Value is string || a_Value is decimal || a_Depth > MaxDepth)
            {
                return a_Value;
            }
            Array array = a_Value as Array;
            if (array != null)
            {
                if (array.Rank != 1)
                {
                    return array.Clone();
                }
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(DeepCopy(array.GetValue(i), a_Map, a_Depth + 1), i);
                }
                return copy;
            }
            if (IsListType(type))
            {
                IList source = (IList)a_Value;
                IList copy = (IList)Activator.CreateInstance(type, source.Count);
                foreach (object item in source)
                {
                    copy.Add(DeepCopy(item, a_Map, a_Depth + 1));
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                return Activator.CreateInstance(type, a_Value);
            }
            if (typeof(Delegate).IsAssignableFrom(type) || (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return a_Value;
            }
            if (!IsSerializableType(type))
            {
                return a_Value;
            }
            object result = type.IsValueType ? a_Value : CreateInstance(type);
            CopyFields(a_Value, result, a_Map, a_Depth + 1);
            return result;
        }

        /// <summary>Copies the serialized fields of a_Source into a_Target (same type).</summary>
        internal static void CopyFields(object a_Source, object a_Target, IDictionary<Object, Object> a_Map, int a_Depth)
        {
            foreach (FieldInfo field in GetFields(a_Source.GetType()))
            {
                field.SetValue(a_Target, DeepCopy(field.GetValue(a_Source), a_Map, a_Depth));
            }
        }
    }
}
