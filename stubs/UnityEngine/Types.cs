// Stand-in for the Unity engine's value types, math, clock, log, application settings and yield
// instructions: only the members that src/ uses.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    /// <summary>A rotation kept as its Euler angles, read back within 0..360 as Unity gives them.</summary>
    public struct Quaternion
    {
        Vector3 euler;

        public Vector3 eulerAngles => new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z));

        public static Quaternion Euler(Vector3 euler) => new Quaternion { euler = euler };

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random(0);

        public static int Range(int min, int max) => generator.Next(min, max);

        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Time
    {
        public static float deltaTime = 1f / 30;
        public static float time;
        public static int frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static bool runInBackground;
        public static string identifier = "klip.mix.mixels.edjing.vivamusic";

        /// <summary>
        /// The device's storage root: the folder that STORAGE_ROOT names, else storage/ in the
        /// temp folder.
        /// </summary>
        public static string storageRoot = Environment.GetEnvironmentVariable("STORAGE_ROOT") ?? Path.Combine(Path.GetTempPath(), "storage");

        /// <summary>Laid out as on Android: the storage root, then Android/data/(identifier)/files.</summary>
        public static string persistentDataPath =>
            Directory.CreateDirectory(Path.Combine(storageRoot, "Android/data/" + identifier + "/files")).FullName;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>With a fixed frame time, real time and game time are one.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time)
        {
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
