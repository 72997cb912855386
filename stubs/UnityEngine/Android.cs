// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): no Java runtime; calls answer defaults.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        protected AndroidJavaObject() { }
        public string ClassName { get; protected set; }
        /// <summary>
        /// No Java runs here: void calls do nothing and typed calls give defaults, where Unity
        /// calls the Java method.
        /// </summary>
        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) => Default<T>();
        public T Get<T>(string fieldName) => Default<T>();
        public T GetStatic<T>(string fieldName) => Default<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Default<T>();
        public void Dispose() { }

        static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { ClassName = className; }
    }
}
