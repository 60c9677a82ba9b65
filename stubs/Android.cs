// Stand-in for the Android side (UnityEngine's AndroidJavaClass / AndroidJavaObject and the Java
// activity behind "com.unity3d.player.UnityPlayer"): each call prints its method and arguments; a call
// that expects a bool gets Answer (yes: an ad is cached, the ad was watched), which a test may set to no.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public static bool Answer = true;

        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + methodName + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return typeof(ReturnType) == typeof(bool) ? (ReturnType)(object)Answer : default(ReturnType);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
