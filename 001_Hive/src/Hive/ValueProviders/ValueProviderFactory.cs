/*
 * Maps value-kind names to creators that wrap one target in a provider. The private constructor
 * registers each kind with a way to reach the object behind the target (a Transform, a
 * RectTransform or a reflected property) plus a getter and setter on it. GetProviders splits a
 * collection into its elements and resolves each through GetProvider, which defers to mediators
 * and ready providers before running a registered creator. Providers read and write through
 * closures, so every access touches the current object, not a copy taken at creation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Hive.ValueProviders
{
    /// <summary>
    /// Makes the value providers a simulator drives: for a value kind such as
    /// "Vector3_TransformLocalPosition" and a target (an object, or a collection of them), one
    /// provider per target.
    /// </summary>
    public class ValueProviderFactory
    {
        private static ValueProviderFactory _instance;

        public static ValueProviderFactory Instance
        {
            get { return _instance ?? (_instance = new ValueProviderFactory()); }
        }

        /// <summary>
        /// Adapts a getter and setter pair to both the typed and the object-typed interface;
        /// setting ValueObj casts, so a value of another type throws InvalidCastException.
        /// </summary>
        private sealed class ValueProvider<TValue> : IValueProvider<TValue>
        {
            private readonly Func<TValue> _get;
            private readonly Action<TValue> _set;

            public ValueProvider(Func<TValue> get, Action<TValue> set)
            {
                _get = get;
                _set = set;
            }

            public TValue Value
            {
                get { return _get(); }
                set { _set(value); }
            }

            public object ValueObj
            {
                get { return Value; }
                set { Value = (TValue)value; }
            }
        }

        private readonly Dictionary<string, Func<object, IValueObjProvider>> _kinds = new Dictionary<string, Func<object, IValueObjProvider>>();

        private ValueProviderFactory()
        {
            Register<Vector3>("Vector3_TransformLocalPosition", o => TransformOf(o), t => t.localPosition, (t, v) => t.localPosition = v);
            Register<Vector3>("Vector3_TransformGlobalPosition", o => TransformOf(o), t => t.position, (t, v) => t.position = v);
            Register<Vector3>("Vector3_TransformLocalScale", o => TransformOf(o), t => t.localScale, (t, v) => t.localScale = v);
            Register<Vector3>("Vector3_TransformGlobalScale", o => TransformOf(o), t => t.lossyScale, SetGlobalScale);
            Register<Quaternion>("Quaternion_TransformLocalAngle", o => TransformOf(o), t => t.localRotation, (t, v) => t.localRotation = v);
            Register<Quaternion>("Quaternion_TransformGlobalAngle", o => TransformOf(o), t => t.rotation, (t, v) => t.rotation = v);
            Register<Vector2>("Vector2_RectPosition", o => TransformOf(o) as RectTransform, t => t.anchoredPosition, (t, v) => t.anchoredPosition = v);
            Register<Vector2>("Vector2_LocalSize", o => TransformOf(o) as RectTransform, t => t.sizeDelta, (t, v) => t.sizeDelta = v);
            Register<Color>("Color_Main", o => MemberOf(o, "color", typeof(Color)), m => (Color)m.Get(), (m, v) => m.Set(v));
            // Alpha is set by reading the whole colour, changing a and writing it back, because
            // the property returns a copy of the struct.
            Register<float>("Float_MainColorAlpha", o => MemberOf(o, "color", typeof(Color)), m => ((Color)m.Get()).a, SetAlpha);
            Register<float>("Float_FillAmount", o => MemberOf(o, "fillAmount", typeof(float)), m => (float)m.Get(), (m, v) => m.Set(v));
        }

        /// <summary>
        /// Providers of the given kind for obj; a collection gives one provider per element. A
        /// target that is itself a provider, or a mediator, is used as it is.
        /// </summary>
        public List<IValueProvider<T>> GetProviders<T>(string valueKind, object obj)
        {
            var result = new List<IValueProvider<T>>();
            // Transform enumerates its children and string its characters, so both are kept as
            // single targets; any other IEnumerable, such as a list of components, is expanded.
            var targets = obj is IEnumerable enumerable && !(obj is Transform) && !(obj is string) ? enumerable : new[] { obj };
            foreach (var target in targets)
                result.Add(GetProvider(valueKind, target) as IValueProvider<T>);
            return result;
        }

        private IValueObjProvider GetProvider(string valueKind, object target)
        {
            if (target is IValueProviderMediator mediator)
                return mediator.GetProvider(target);
            if (target is IValueObjProvider provider)
                return provider;
            Func<object, IValueObjProvider> create;
            if (target == null || valueKind == null || !_kinds.TryGetValue(valueKind, out create))
            {
                Debug.LogErrorFormat("No value provider of kind {0} for {1}", valueKind, target);
                return null;
            }
            return create(target);
        }

        private void Register<TValue, TTarget>(string kind, Func<object, TTarget> target, Func<TTarget, TValue> get, Action<TTarget, TValue> set)
            where TTarget : class
        {
            _kinds[kind] = obj =>
            {
                var t = target(obj);
                // The target object is resolved once, when the provider is made, and captured, so
                // later reads and writes go to that object; a target lacking it, such as a
                // non-rect Transform for a rect kind, yields null.
                return t == null ? null : new ValueProvider<TValue>(() => get(t), v => set(t, v));
            };
        }

        /// <summary>
        /// These overloads let each registration name only TValue; the return type of the target
        /// lambda picks the overload, and TTarget follows from it.
        /// </summary>
        private void Register<TValue>(string kind, Func<object, Transform> target, Func<Transform, TValue> get, Action<Transform, TValue> set)
        {
            Register<TValue, Transform>(kind, target, get, set);
        }

        private void Register<TValue>(string kind, Func<object, RectTransform> target, Func<RectTransform, TValue> get, Action<RectTransform, TValue> set)
        {
            Register<TValue, RectTransform>(kind, target, get, set);
        }

        private void Register<TValue>(string kind, Func<object, Member> target, Func<Member, TValue> get, Action<Member, TValue> set)
        {
            Register<TValue, Member>(kind, target, get, set);
        }

        private static Transform TransformOf(object obj)
        {
            return obj as Transform ?? (obj as Component)?.transform ?? (obj as GameObject)?.transform;
        }

        private static void SetGlobalScale(Transform t, Vector3 scale)
        {
            // Divides by the parent's lossy scale per axis: a parent at (2, 2, 1) and a wanted
            // scale of (4, 1, 3) give a localScale of (2, 0.5, 3).
            var parent = t.parent != null ? t.parent.lossyScale : Vector3.one;
            t.localScale = new Vector3(scale.x / parent.x, scale.y / parent.y, scale.z / parent.z);
        }

        private static void SetAlpha(Member member, float alpha)
        {
            var color = (Color)member.Get();
            color.a = alpha;
            member.Set(color);
        }

        /// <summary>
        /// A property of the target, or of the first component of a game object that has it.
        /// </summary>
        private sealed class Member
        {
            public object Target;
            public PropertyInfo Property;

            public object Get()
            {
                return Property.GetValue(Target);
            }

            public void Set(object value)
            {
                Property.SetValue(Target, value);
            }
        }

        private static Member MemberOf(object obj, string name, Type type)
        {
            // For a GameObject each component is tried in order and the first match wins; any
            // other object is tested alone.
            var candidates = obj is GameObject go ? (IEnumerable)go.GetComponents<Component>() : new[] { obj };
            foreach (var candidate in candidates)
            {
                var property = candidate.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                // The property must be exactly of the requested type and have a setter; a
                // read-only or differently typed property with that name is passed over.
                if (property != null && property.PropertyType == type && property.CanWrite)
                    return new Member { Target = candidate, Property = property };
            }
            return null;
        }
    }
}
