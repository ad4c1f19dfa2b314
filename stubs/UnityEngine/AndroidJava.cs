// Stand-in for the engine's Java bridge: a Java class name maps to the stand-in C# class of the same full name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        /// <summary>
        /// Attaches nothing and always gives 0, the value the JNI call returns on success.
        /// </summary>
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }

    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            instance = Activator.CreateInstance(type, args.Select(Unwrap).ToArray());
        }

        protected AndroidJavaObject(Type type)
        {
            this.type = type;
        }

        internal static AndroidJavaObject Wrap(object o)
        {
            return o == null ? null : new AndroidJavaObject(o.GetType()) { instance = o };
        }

        // Throws as Java would when the stand-in lacks the class.
        protected static Type FindClass(string className)
        {
            Type found = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (found == null)
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            return found;
        }

        private static object Unwrap(object arg)
        {
            return arg is AndroidJavaObject wrapped ? wrapped.instance : arg;
        }

        public T GetStatic<T>(string fieldName)
        {
            MemberInfo member = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
            object value;
            if (member is FieldInfo field)
                value = field.GetValue(null);
            else if (member is PropertyInfo property)
                value = property.GetValue(null);
            else
                throw new Exception("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
            return Result<T>(value);
        }

        // Calls that act are logged; the queries that callers poll every frame are not.
        public void Call(string methodName, params object[] args)
        {
            EngineHost.Log("java: " + type.Name + "." + methodName + "(" + string.Join(", ", args) + ")");
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(methodName, args));
        }

        private object Invoke(string methodName, object[] args)
        {
            // Takes the first public method with that name and argument count, whatever the
            // argument types; the engine instead picks the Java method whose signature it builds
            // from those types.
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            return method.Invoke(method.IsStatic ? null : instance, BindingFlags.DoNotWrapExceptions, null, args.Select(Unwrap).ToArray(), null);
        }

        private static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
                return (T)(object)Wrap(value);
            return (T)value;
        }

        public override string ToString()
        {
            return type.Name;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className))
        {
        }
    }
}
