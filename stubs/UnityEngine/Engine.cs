// Stand-in for the Unity engine's player loop. Each frame, on a fixed frame time so that a run
// repeats exactly: queued plugin messages are delivered, playing audio moves on, Start runs once
// for every behaviour of an active object, then Update, then the coroutines that are due, then
// those waiting for the end of the frame. Exceptions are logged and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Queue<Action> messages = new Queue<Action>();

        /// <summary>
        /// Unloads the scene: its objects, coroutines and pending messages are gone and the clock
        /// starts again. PlayMaker globals and files stay, as they do between scenes.
        /// </summary>
        public static void LoadScene()
        {
            objects.Clear();
            coroutines.Clear();
            messages.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            while (messages.Count > 0) messages.Dequeue()();
            foreach (AudioSource source in Running<AudioSource>()) source.Advance(Time.deltaTime);
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Running<MonoBehaviour>().Where(behaviour => behaviour.started)) Call(behaviour, "Update");
            Resume(coroutine => !coroutine.endOfFrame && coroutine.frame < Time.frameCount && Time.time >= coroutine.resumeAt);
            Resume(coroutine => coroutine.endOfFrame);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until done holds; false when maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        static List<T> Running<T>() where T : Behaviour =>
            objects.Where(found => found.activeSelf).SelectMany(found => found.components.OfType<T>()).Where(behaviour => behaviour.enabled).ToList();

        static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method != null) Invoke(behaviour, method, null);
        }

        internal static object Invoke(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException error)
            {
                Debug.LogException(error.InnerException);
                return null;
            }
        }

        static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine coroutine in coroutines.Where(due).ToList())
            {
                if (!Step(coroutine)) coroutines.Remove(coroutine);
            }
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Coroutine coroutine)
        {
            coroutine.frame = Time.frameCount;
            try
            {
                if (!coroutine.routine.MoveNext()) return false;
            }
            catch (Exception error)
            {
                Debug.LogException(error);
                return false;
            }
            object current = coroutine.routine.Current;
            coroutine.endOfFrame = current is WaitForEndOfFrame;
            coroutine.resumeAt = current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }
    }
}
