// Stand-in for Unity's serializer as far as object creation goes: a component or scriptable object
// starts with its serialized fields (public or [SerializeField]) of serializable types filled in,
// never null, as Unity gives them: strings empty, arrays and lists empty, [Serializable] classes
// (UnityEvent among them) constructed.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private const int MaxDepth = 7;

        internal static void InitFields(object target, int depth = 0)
        {
            if (depth > MaxDepth)
                return;
            for (var type = target.GetType(); type != null && type != typeof(object) && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    var current = field.GetValue(target);
                    if (current != null)
                    {
                        // A [Serializable] object made by a field initializer gets its own fields filled too.
                        if (IsSerializableClass(field.FieldType))
                            InitFields(current, depth + 1);
                        continue;
                    }
                    var value = Create(field.FieldType, depth);
                    if (value != null)
                        field.SetValue(target, value);
                }
            }
        }

        private static object Create(Type type, int depth)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray)
                return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var value = Activator.CreateInstance(type);
                InitFields(value, depth + 1);
                return value;
            }
            return null;
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Attributes & TypeAttributes.Serializable) != 0;
        }
    }
}
