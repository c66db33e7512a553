// Stand-in for the engine's Android bridge (AndroidJavaClass, AndroidJNI, AndroidJNIHelper,
// jvalue): a device that is not rebuilt. The platform here is the desktop, so the game never
// takes its Android branch; a call fails as it would with no Java runtime.
using System;

#pragma warning disable CS8981 // the engine's own lower-case name

namespace UnityEngine
{
    public struct jvalue
    {
        public int i;
        public IntPtr l;
    }

    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className) => throw new PlatformNotSupportedException("No Java runtime: " + className);
        public IntPtr GetRawClass() => IntPtr.Zero;
        public void Dispose() { }
    }

    public static class AndroidJNIHelper
    {
        public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature, bool isStatic) =>
            throw new PlatformNotSupportedException("No Java runtime");
    }

    public static class AndroidJNI
    {
        public static IntPtr NewStringUTF(string s) => throw new PlatformNotSupportedException("No Java runtime");
        public static void DeleteLocalRef(IntPtr obj) => throw new PlatformNotSupportedException("No Java runtime");
        public static void CallStaticVoidMethod(IntPtr clazz, IntPtr method, jvalue[] args) => throw new PlatformNotSupportedException("No Java runtime");
        public static bool CallStaticBooleanMethod(IntPtr clazz, IntPtr method, jvalue[] args) => throw new PlatformNotSupportedException("No Java runtime");
    }
}
