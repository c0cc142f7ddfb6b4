// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. Android bridge: always throws.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw NotAndroid();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw NotAndroid();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw NotAndroid();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            throw NotAndroid();
        }

        public T GetStatic<T>(string fieldName)
        {
            throw NotAndroid();
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the reference the
        /// object holds to its Java counterpart.
        /// </summary>
        public void Dispose()
        {
        }

        private static Exception NotAndroid()
        {
            return new PlatformNotSupportedException("The Android Java bridge is available only on Android.");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
