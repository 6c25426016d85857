// Replacement for the Android Java plugin zilni.com.addsound.ControlClass, which can't be had
// here: Debian's ffmpeg does the media work. Each step answers as the plugin does, through
// UnitySendMessage(receiver, "pickMethod", ...): "0" when the output was written, else the failure
// text.
using System.IO;
using System.Linq;
using com.unity3d.player;

namespace zilni.com.addsound
{
    public class ControlClass
    {
        /// <summary>The name of the object that gets the answers.</summary>
        public const string receiver = "AddSound";

        /// <summary>Writes the audio of src (a file:// URL) as AAC into dst.</summary>
        public static void convertToM4A(string src, string dst) => ffmpeg(dst, "-i", src, "-vn", "-c:a", "aac", dst);

        public static void split(string src, string dst) => convertToM4A(src, dst);

        public static void convertToWAV(string src, string dst) => ffmpeg(dst, "-i", src, "-vn", dst);

        public static void merge(string video, string audio, string output) =>
            ffmpeg(output, "-i", video, "-i", audio, "-map", "0:v", "-map", "1:a", "-c", "copy", output);

        static void ffmpeg(string output, params string[] arguments)
        {
            File.Delete(output);
            using System.Diagnostics.Process process = Ffmpeg.Start(false, arguments);
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            bool written = process.ExitCode == 0 && File.Exists(output);
            UnityPlayer.UnitySendMessage(receiver, "pickMethod", written ? "0" : error.Split('\n').LastOrDefault(line => line.Trim() != "") ?? "ffmpeg failed");
        }
    }
}
