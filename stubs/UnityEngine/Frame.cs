// Stand-in for the game engine's player loop (UnityEngine): game time moves only when the host or a
// test calls Frame.Step or Frame.Run. Each frame runs Start, Update, then the waiting coroutines.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Frame
    {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static int frameCount;

        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.now += deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && b.awoken && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && b.started) Call(b, "Update");
            }
            foreach (Coroutine c in routines.ToArray())
            {
                if (routines.Contains(c) && c.Ready) c.Resume();
            }
        }

        /// <summary>Runs frames of at most step seconds until seconds of game time have passed.</summary>
        public static void Run(float seconds, float step = 0.05f)
        {
            for (; seconds > 1e-4f; seconds -= step) Step(Math.Min(step, seconds));
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed) b.DoAwake();
            }
            foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (m == null) continue;
                try { m.Invoke(b, args); }
                catch (TargetInvocationException e) { Report(e.InnerException); }
                return;
            }
        }

        /// <summary>Sends a message such as OnApplicationPause to every live behaviour.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, method, args);
        }

        internal static void Report(Exception e) => Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        /// <summary>
        /// This is a plain writable field set by Frame.Step; in Unity, deltaTime is a read-only
        /// property.
        /// </summary>
        public static float deltaTime;
    }
}

namespace UnityEngine.SceneManagement
{
}
