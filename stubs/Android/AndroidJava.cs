// Stands in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable). There is no Java VM: a Java class name maps to a C# stand-in class
// (JavaClasses.cs, MeizuAds.cs, VivoUnion.cs) whose public constructors, methods and static fields
// carry the Java names and are matched by name and argument types, as JNI would. Calls run at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AndroidStandIns;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    /// <summary>
    /// Unlike Unity's class, which holds a JNI reference and implements IDisposable, this one wraps
    /// a plain C# object and has no Dispose.
    /// </summary>
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> s_classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "android.widget.Toast", typeof(Toast) },
            { "android.widget.FrameLayout", typeof(FrameLayout) },
            { "android.widget.RelativeLayout", typeof(RelativeLayout) },
            { "android.widget.FrameLayout$LayoutParams", typeof(FrameLayoutParams) },
            { "android.widget.RelativeLayout$LayoutParams", typeof(RelativeLayoutParams) },
            { "com.shenqi.sqsdk.SQInit", typeof(SQInit) },
            { "com.shenqi.sqsdk.SQBanner", typeof(SQBanner) },
            { "com.shenqi.sqsdk.SQInterstitial", typeof(SQInterstitial) },
            { "com.shenqi.sqsdk.SQVideo", typeof(SQVideo) },
            { "com.shenqi.sqsdk.SQFullScreen", typeof(SQFullScreen) },
            { "com.vivo.unionsdk.open.VivoUnionSDK", typeof(VivoUnionSDK) },
        };

        readonly Type _class;
        readonly object _instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            _class = FindClass(className);
            var a = Unwrap(args);
            // Errors throw a plain Exception whose message names the Java error, where Unity
            // throws AndroidJavaException.
            var ctor = _class.GetConstructors().FirstOrDefault(c => Fits(c.GetParameters(), a))
                ?? throw new Exception("java.lang.NoSuchMethodError: no constructor of " + className + " takes these arguments");
            _instance = ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, a, null);
        }

        protected AndroidJavaObject(Type javaClass, object instance)
        {
            _class = javaClass;
            _instance = instance;
        }

        public void Call(string methodName, params object[] args) => Invoke(_instance, methodName, args);
        public T Call<T>(string methodName, params object[] args) => Return<T>(Invoke(_instance, methodName, args));
        public void CallStatic(string methodName, params object[] args) => Invoke(null, methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Return<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            var field = _class.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)
                ?? throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return Return<T>(field.GetValue(null));
        }

        protected static Type FindClass(string className) =>
            s_classes.TryGetValue(className, out var type) ? type : throw new Exception("java.lang.ClassNotFoundException: " + className);

        object Invoke(object target, string methodName, object[] args)
        {
            var a = Unwrap(args);
            var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            var method = _class.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), a))
                ?? throw new Exception("java.lang.NoSuchMethodError: " + _class.Name + "." + methodName);
            return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, a, null);
        }

        static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o._instance : a).ToArray();

        // Like a JNI signature, an int does not match a long parameter.
        static bool Fits(ParameterInfo[] parameters, object[] args) =>
            parameters.Length == args.Length && parameters.Select(p => p.ParameterType).Zip(args,
                (type, arg) => arg == null ? !type.IsValueType : type.IsInstanceOfType(arg)).All(ok => ok);

        static T Return<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return value == null ? default : (T)(object)new AndroidJavaObject(value.GetType(), value);
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        // A Java stand-in calls a listener method this way; it reaches the C# method of that name,
        // private ones too.
        public virtual object Invoke(string methodName, params object[] args)
        {
            // Picks the first method of that name with as many parameters as arguments, without
            // checking their types, where Unity also matches the argument types.
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
                if (method != null)
                    return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            throw new Exception("No such proxy method: " + javaInterface + "." + methodName);
        }
    }
}
