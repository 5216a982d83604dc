// Stand-in for the Unity engine's Java bridge: AndroidJavaClass and AndroidJavaObject hand Call,
// Call<T> and GetStatic<T> by name to the C# stand-in registered for that Java class (stubs/Android).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Java class name to the C# type that stands in for it.</summary>
        public static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
        {
            ["com.unity3d.player.UnityPlayer"] = typeof(Android.UnityPlayer),
        };

        const BindingFlags Members = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;
        readonly object mTarget;
        readonly Type mType;

        internal AndroidJavaObject(object target, Type type) { mTarget = target; mType = type; }

        public void Call(string method, params object[] args) => Invoke(method, args);
        public T Call<T>(string method, params object[] args) => (T)Invoke(method, args);

        object Invoke(string method, object[] args)
        {
            var m = mType.GetMethod(method, Members) ?? throw new MissingMethodException(mType.Name, method);
            return m.Invoke(mTarget, args);
        }

        public T GetStatic<T>(string field)
        {
            var member = mType.GetField(field, Members)?.GetValue(mTarget) ?? mType.GetProperty(field, Members)?.GetValue(mTarget);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(member, member.GetType()) : (T)member;
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, Classes[className]) { }
    }
}
