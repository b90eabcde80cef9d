// Stand-in for Unity's AndroidJavaProxy: a C# object that implements a Java interface. When the Java
// side (here a stand-in) calls the interface, Invoke finds the proxy's C# method of that name and
// argument count by reflection, private ones included, converts the arguments and calls it.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public partial class AndroidJavaProxy
    {
        private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public readonly AndroidJavaClass javaInterface;

        public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface))
        {
        }

        public AndroidJavaProxy(AndroidJavaClass javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            for (var type = GetType(); type != null && type != typeof(AndroidJavaProxy); type = type.BaseType)
            {
                foreach (var method in type.GetMethods(MethodFlags).Where(m => m.Name == methodName && m.GetParameters().Length == args.Length))
                {
                    var converted = JavaBridge.ConvertArguments(args, method.GetParameters());
                    if (converted == null)
                        continue;
                    try
                    {
                        var result = method.Invoke(this, converted);
                        return result == null ? null : result as AndroidJavaObject ?? new AndroidJavaObject(result);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                        return null;
                    }
                }
            }
            JavaBridge.Fail("No such proxy method: " + GetType().FullName + "." + methodName + " with " + args.Length + " argument(s)");
            return null;
        }
    }
}
