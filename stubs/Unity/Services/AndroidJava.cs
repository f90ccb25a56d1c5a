// Stand-in for UnityEngine.AndroidJavaClass and AndroidJavaObject (Unity engine's bridge to the
// Android device): there is no Java side; calls do nothing and return default values, except that a
// Java object asked for is a blank stand-in object, so chained calls keep working.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal AndroidJavaObject()
        {
            className = "";
        }

        internal string className { get; }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Blank<T>();
        }

        public T GetStatic<T>(string fieldName)
        {
            return Blank<T>();
        }

        private static T Blank<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject();
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
