using System;
using System.Diagnostics;
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test has a storage root of its own and leaves an empty scene and unset PlayMaker globals.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string root = Directory.CreateTempSubdirectory("musicvideo").FullName;

    protected SceneTest() => Application.storageRoot = root;

    public void Dispose()
    {
        Engine.LoadScene();
        FsmVariables.GlobalVariables = new FsmVariables();
    }

    protected static FsmTexture Global(string name) => FsmVariables.GlobalVariables.GetFsmTexture(name);

    protected static T Add<T>(string name = "GameObject") where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>Makes a media file in the storage root with ffmpeg and returns its path.</summary>
    protected string Make(string file, params string[] input)
    {
        string path = Path.Combine(root, file);
        Run("ffmpeg", ["-y", "-v", "error", .. input, path]);
        return path;
    }

    /// <summary>The streams of a media file, one line each: type, then width and height for video.</summary>
    protected static string Streams(string path) =>
        Run("ffprobe", "-v", "error", "-show_entries", "stream=codec_type,width,height", "-of", "csv=p=0", path).Replace(",\n", "\n").TrimEnd(',');

    static string Run(string tool, params string[] arguments)
    {
        Process process = Process.Start(new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true });
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output.Trim();
    }
}
