// Stand-in for the Java side of Unity's Android bridge: finds the C# class that stands in for a Java
// class (marked [JavaClass("java.class.Name")] in any loaded assembly), picks its method by name and
// argument count, converts the arguments and the result, and logs a failure as an uncaught
// AndroidJavaException would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    internal static class JavaBridge
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        private static readonly object NoValue = new object();
        private static Dictionary<string, Type> _classes;
        private static int _assemblyCount;

        internal static Type FindClass(string className)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_classes == null || assemblies.Length != _assemblyCount)
            {
                _classes = new Dictionary<string, Type>();
                _assemblyCount = assemblies.Length;
                foreach (var assembly in assemblies.Where(a => !a.IsDynamic && (a == typeof(JavaBridge).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))))
                    foreach (var type in LoadableTypes(assembly))
                        if (type.GetCustomAttribute<JavaClassAttribute>(false) is JavaClassAttribute java)
                            _classes[java.ClassName] = type;
            }
            return className != null && _classes.TryGetValue(className.Replace('/', '.'), out var found) ? found : null;
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        internal static void Fail(string message)
        {
            Debug.LogError("AndroidJavaException: " + message);
        }

        /// <summary>Calls a method of the stand-in type (static when target is null) and returns its result, or NoValue on failure.</summary>
        internal static object Call(string className, Type type, object target, string methodName, object[] args)
        {
            args = args ?? new object[0];
            if (type == null)
            {
                Fail("java.lang.ClassNotFoundException: " + className);
                return NoValue;
            }
            var flags = Any | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // The first method with the right name and argument count whose arguments convert is
            // the one called. Unity picks the Java method by the signature it builds from the C#
            // argument types, so overloads with the same count can resolve differently.
            foreach (var method in type.GetMethods(flags).Where(m => m.Name == methodName && m.GetParameters().Length == args.Length))
            {
                var converted = ConvertArguments(args, method.GetParameters());
                if (converted != null)
                    return Invoke(() => method.Invoke(target, converted));
            }
            Fail(string.Format("java.lang.NoSuchMethodError: no {0} method with name='{1}' and {2} argument(s) in class {3}", target == null ? "static" : "non-static", methodName, args.Length, className));
            return NoValue;
        }

        internal static object Construct(string className, Type type, object[] args)
        {
            args = args ?? new object[0];
            if (type == null)
            {
                Fail("java.lang.ClassNotFoundException: " + className);
                return null;
            }
            foreach (var ctor in type.GetConstructors(Any | BindingFlags.Instance).Where(c => c.GetParameters().Length == args.Length))
            {
                var converted = ConvertArguments(args, ctor.GetParameters());
                if (converted != null)
                {
                    var instance = Invoke(() => ctor.Invoke(converted));
                    return instance == NoValue ? null : instance;
                }
            }
            Fail(string.Format("java.lang.NoSuchMethodError: no constructor with {0} argument(s) in class {1}", args.Length, className));
            return null;
        }

        internal static MemberInfo FindField(Type type, bool isStatic, string name, string className)
        {
            var flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var member = type == null ? null : (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
            if (member == null)
                Fail(type == null ? "java.lang.ClassNotFoundException: " + className : "java.lang.NoSuchFieldError: no field with name='" + name + "' in class " + className);
            return member;
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return NoValue;
            }
        }

        internal static T Result<T>(object value)
        {
            if (value == NoValue)
                return default(T);
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) && value != null && !(value is AndroidJavaObject))
                value = new AndroidJavaObject(value);
            if (TryConvert(value, typeof(T), out var converted))
                return (T)converted;
            Fail("cannot convert the result " + value.GetType().Name + " to " + typeof(T).Name);
            return default(T);
        }

        internal static object[] ConvertArguments(object[] args, ParameterInfo[] parameters)
        {
            var result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
                if (!TryConvert(args[i], parameters[i].ParameterType, out result[i]))
                    return null;
            return result;
        }

        internal static bool TryConvert(object value, Type target, out object result)
        {
            result = value;
            if (value is AndroidJavaObject wrapped && !target.IsInstanceOfType(value) && wrapped.Instance != null)
                value = result = wrapped.Instance;
            if (value == null)
            {
                result = target.IsValueType ? Activator.CreateInstance(target) : null;
                return true;
            }
            if (target.IsInstanceOfType(value))
                return true;
            if (target.IsEnum && value is IConvertible)
            {
                result = Enum.ToObject(target, Convert.ChangeType(value, Enum.GetUnderlyingType(target), CultureInfo.InvariantCulture));
                return true;
            }
            if (target.IsArray && value is Array array)
            {
                var element = target.GetElementType();
                var copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryConvert(array.GetValue(i), element, out var item))
                        return false;
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            // Primitive arguments convert across numeric types here, so an int can reach a long or
            // float parameter. Unity matches the Java signature by the C# types actually passed,
            // so the same call may find no method there.
            if (value.GetType().IsPrimitive && target.IsPrimitive && (value is bool) == (target == typeof(bool)))
            {
                try
                {
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                    return false;
                }
            }
            return false;
        }
    }
}
