// Part of the replacements for the two Android Java plugins: starts Debian's ffmpeg, which does
// their media work.
using System.Diagnostics;

internal static class Ffmpeg
{
    /// <summary>Starts ffmpeg on the arguments, with its input open for writing when input is set.</summary>
    public static Process Start(bool input, params string[] arguments)
    {
        ProcessStartInfo start = new ProcessStartInfo("ffmpeg") { RedirectStandardInput = input, RedirectStandardError = !input };
        foreach (string argument in new[] { "-y", "-v", "error" }) start.ArgumentList.Add(argument);
        foreach (string argument in arguments) start.ArgumentList.Add(argument);
        return Process.Start(start);
    }
}
