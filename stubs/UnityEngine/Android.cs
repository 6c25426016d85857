// Stand-in for the Unity engine's Android bridge. The Java class that the code names is found as
// the C# class of the same full name (the replacements in stubs/Android), and its methods are
// called by name: Call on an instance, CallStatic on the class.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Type type;
        readonly object instance;

        public AndroidJavaObject(string className, params object[] args) : this(Type.GetType(className, true))
        {
            instance = Activator.CreateInstance(type, args);
        }

        protected AndroidJavaObject(Type type) => this.type = type;

        public void Call(string methodName, params object[] args) => type.GetMethod(methodName).Invoke(instance, args);

        public void CallStatic(string methodName, params object[] args) => type.GetMethod(methodName).Invoke(null, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Type.GetType(className, true))
        {
        }
    }
}

namespace com.unity3d.player
{
    /// <summary>How a plugin answers the engine: the message is delivered at the next frame.</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string objectName, string methodName, string message) =>
            UnityEngine.Engine.messages.Enqueue(() =>
            {
                UnityEngine.GameObject receiver = UnityEngine.GameObject.Find(objectName);
                if (receiver) receiver.SendMessage(methodName, message);
                else UnityEngine.Debug.Log("SendMessage: object " + objectName + " not found");
            });
    }
}
