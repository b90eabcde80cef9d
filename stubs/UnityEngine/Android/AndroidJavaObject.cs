// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: calls go to the C# class that stands
// in for the Java class (see JavaClassAttribute); static calls to its static members, instance calls
// to the object it made or was handed. A class nobody stands in for logs an AndroidJavaException
// on each call and gives default.
using System;
using System.Reflection;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public partial class AndroidJavaObject : IDisposable
    {
        private readonly string _className;
        private readonly Type _type;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            // A Java class that cannot be found, or a constructor that fails, is only logged here
            // and leaves Instance null, so later instance calls log a NullPointerException; Unity
            // throws an AndroidJavaException from the constructor.
            Instance = JavaBridge.Construct(_className, _type, args);
        }

        internal AndroidJavaObject(string className)
        {
            _className = className;
            _type = JavaBridge.FindClass(className);
        }

        internal AndroidJavaObject(object instance)
        {
            Instance = instance;
            _type = instance.GetType();
            var java = _type.GetCustomAttribute<JavaClassAttribute>(false);
            _className = java != null ? java.ClassName : _type.FullName;
        }

        /// <summary>The stand-in object behind this Java object (null for a class).</summary>
        internal object Instance { get; private set; }

        public void Call(string methodName, params object[] args)
        {
            CallInstance(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.Result<ReturnType>(CallInstance(methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            JavaBridge.Call(_className, _type, null, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return JavaBridge.Result<ReturnType>(JavaBridge.Call(_className, _type, null, methodName, args));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return GetMember<FieldType>(false, fieldName);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            SetMember(false, fieldName, val);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return GetMember<FieldType>(true, fieldName);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            SetMember(true, fieldName, val);
        }

        public void Dispose()
        {
            Instance = null;
        }

        private object CallInstance(string methodName, object[] args)
        {
            if (Instance == null)
            {
                JavaBridge.Fail("java.lang.NullPointerException: instance method '" + methodName + "' called on " + (_className ?? "null") + " without an object");
                return null;
            }
            return JavaBridge.Call(_className, _type, Instance, methodName, args);
        }

        private T GetMember<T>(bool isStatic, string name)
        {
            var member = JavaBridge.FindField(_type, isStatic, name, _className);
            var target = isStatic ? null : Instance;
            if (member is FieldInfo field)
                return JavaBridge.Result<T>(field.GetValue(target));
            if (member is PropertyInfo property)
                return JavaBridge.Result<T>(property.GetValue(target));
            return default(T);
        }

        private void SetMember<T>(bool isStatic, string name, T value)
        {
            var member = JavaBridge.FindField(_type, isStatic, name, _className);
            var target = isStatic ? null : Instance;
            object converted;
            if (member is FieldInfo field && JavaBridge.TryConvert(value, field.FieldType, out converted))
                field.SetValue(target, converted);
            else if (member is PropertyInfo property && JavaBridge.TryConvert(value, property.PropertyType, out converted))
                property.SetValue(target, converted);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
