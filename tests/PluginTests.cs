/*
 * Tests the song picker, the recorder and the video saver, which hand media to each other through
 * fixed names in the storage root: sound.m4a, sound.wav, video_temp.mp4 and KlipMixer/Render.mp4.
 * Input files are made with ffmpeg through Make and checked with ffprobe through Streams, so both
 * tools must be on the path. The picked file reaches the picker through the myAudio global string.
 * Completion shows up either as "y" events on the receiver's PlayMakerFSM or as the renderDone
 * object becoming active.
 */
using System.IO;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zilni.com.addsound;

public class PluginTests : SceneTest
{
    /// <summary>
    /// Every component under test is added to this one object, named with ControlClass.receiver.
    /// </summary>
    readonly GameObject receiver = new GameObject(ControlClass.receiver);
    /// <summary>
    /// The recorder and saver switch these panels on and off, and the tests read their activeSelf.
    /// </summary>
    readonly GameObject recording_panel = new GameObject("recording"), renderDone = new GameObject("done");

    static FsmString MyAudio => FsmVariables.GlobalVariables.GetFsmString("myAudio");

    /// <summary>
    /// Writes a sine tone of the given number of seconds into the named file.
    /// </summary>
    string Sine(string file, int seconds) => Make(file, "-f", "lavfi", "-i", "sine=duration=" + seconds);

    /// <summary>
    /// Puts a Button, a pickpick with its own panel and a PlayMakerFSM on the receiver. The FSM's
    /// sentEvents count finished picks.
    /// </summary>
    PlayMakerFSM Picker()
    {
        receiver.AddComponent<Button>();
        pickpick pick = receiver.AddComponent<pickpick>();
        pick.panelll = new GameObject("panel");
        return receiver.AddComponent<PlayMakerFSM>();
    }

    [Fact]
    public void PickConvertsToM4AThenWavOnEveryPick()
    {
        PlayMakerFSM fsm = Picker();
        // The mp3 becomes an audio-only sound.m4a and then sound.wav, whose path replaces myAudio.
        // During the pick the panel's scale is 1, and KlipMixer is left empty.
        MyAudio.Value = Sine("song.mp3", 1);
        Engine.Frame();
        receiver.GetComponent<pickpick>().Pickdone();
        Assert.Equal(1, receiver.GetComponent<pickpick>().panelll.transform.localScale.x);
        Assert.True(Engine.RunUntil(() => fsm.sentEvents.Count == 1, 100));
        string wav = Path.Combine(root, "sound.wav");
        Assert.Equal(wav, MyAudio.Value);
        Assert.Equal("audio", Streams(Path.Combine(root, "sound.m4a")));
        Assert.Empty(Directory.GetFiles(Path.Combine(root, "KlipMixer")));
        // A second pick, from a 2-second wav, must overwrite sound.wav. Requiring more than 1.5
        // times the first size shows that the longer source was used rather than a leftover file.
        long first = new FileInfo(wav).Length;
        MyAudio.Value = Sine("longer.wav", 2);
        receiver.GetComponent<pickpick>().Pickdone();
        Assert.True(Engine.RunUntil(() => fsm.sentEvents.Count == 2, 100));
        Assert.True(new FileInfo(wav).Length > first * 3 / 2);
    }

    [Fact]
    public void PickSplitsVideoAndPassesOtherFilesOn()
    {
        PlayMakerFSM fsm = Picker();
        // The Button is not interactable before myAudio is set, and becomes interactable one frame
        // after a path appears.
        Engine.Frame();
        Assert.False(receiver.GetComponent<Button>().interactable);
        MyAudio.Value = Make("clip.mp4", "-f", "lavfi", "-i", "testsrc=duration=1:size=64x64", "-f", "lavfi", "-i", "sine=duration=1", "-shortest");
        Engine.Frame();
        Assert.True(receiver.GetComponent<Button>().interactable);
        // The mp4 with video and audio is reduced to an audio-only sound.m4a inside Pickdone
        // itself, with no frames run.
        receiver.GetComponent<pickpick>().Pickdone();
        string m4a = Path.Combine(root, "sound.m4a");
        Assert.Equal("audio", Streams(m4a));
        File.Delete(m4a);
        // pickMethod("1") recreates the deleted m4a from the same clip.
        receiver.GetComponent<pickpick>().pickMethod("1");
        Assert.True(File.Exists(m4a));
        // Across the mp4 pick, pickMethod and the flac pick, the FSM receives exactly one "y".
        MyAudio.Value = Sine("song.flac", 1);
        receiver.GetComponent<pickpick>().Pickdone();
        Assert.Equal(new[] { "y" }, fsm.sentEvents);
    }

    /// <summary>
    /// The recorder and saver share the receiver and the same recording panel. The song source gets
    /// a one-second clip (44100 samples at 44100 Hz), and the panel starts hidden.
    /// </summary>
    recordingnow Recorder()
    {
        Add<Camera>("camera");
        recordingnow recorder = receiver.AddComponent<recordingnow>();
        receiver.AddComponent<Button>();
        saveVideo_mix save = receiver.AddComponent<saveVideo_mix>();
        (recorder.recording_panel, save.recording_panel, save.renderDone) = (recording_panel, recording_panel, renderDone);
        recorder.sour = Add<RawImage>("sour");
        recorder.sour_audio = Add<AudioSource>("song");
        recorder.sour_audio.clip = AudioClip.Create("song", 44100, 1, 44100, false);
        recording_panel.SetActive(false);
        Engine.Frame();
        return recorder;
    }

    [Fact]
    public void RecordEncodesOneFrameEachFrameThenSaves()
    {
        recordingnow recorder = Recorder();
        Sine("sound.m4a", 1);
        // For each tested id, change_res keeps a 16:9 ratio: id 2 gives 1280 by 1280*9/16 = 720,
        // and ids 3 and 7 both give 1920. The last call leaves 640 by 360 for recording.
        foreach ((int id, int width) in new[] { (3, 1920), (7, 1920), (2, 1280), (1, 640) })
        {
            recorder.change_res(id);
            Assert.Equal((width, width * 9 / 16), (recorder.sour.texture.width, recorder.sour.texture.height));
        }
        // After one frame, recording shows the panel, disables the Button, stores a 640-wide thumb
        // global and plays the song.
        recorder.record();
        Engine.Frame();
        Assert.True(recording_panel.activeSelf);
        Assert.False(receiver.GetComponent<Button>().enabled);
        Assert.Equal(640, FsmVariables.GlobalVariables.GetFsmTexture("thumb").Value.width);
        Assert.True(recorder.sour_audio.isPlaying);
        // Render.mp4 ends up with one 640x360 video stream and one audio stream, and the
        // intermediate video_temp.mp4 is removed.
        Assert.True(Engine.RunUntil(() => renderDone.activeSelf, 60));
        string video = Path.Combine(root, "KlipMixer/Render.mp4");
        Assert.Equal("video,640,360\naudio", Streams(video));
        Assert.False(File.Exists(Path.Combine(root, "video_temp.mp4")));
    }

    [Fact]
    public void SaveMuxesTheVideoWithTheSoundAndCleansUp()
    {
        Recorder();
        // With no sound.m4a beside the temp video, saving does nothing: renderDone stays off and
        // video_temp.mp4 remains.
        string video_temp = Make("video_temp.mp4", "-f", "lavfi", "-i", "testsrc=duration=1:size=1280x720");
        receiver.GetComponent<saveVideo_mix>().saveVideoNow();
        Engine.Frame();
        Assert.False(renderDone.activeSelf);
        Assert.True(File.Exists(video_temp));
        // Once sound.m4a exists, saving waits for the next frame. That frame hides the panel,
        // writes a 1280x720 video plus audio, shows renderDone and deletes both inputs.
        Sine("sound.m4a", 1);
        recording_panel.SetActive(true);
        receiver.GetComponent<saveVideo_mix>().saveVideoNow();
        Assert.False(renderDone.activeSelf);
        Engine.Frame();
        Assert.False(recording_panel.activeSelf);
        Assert.Equal("video,1280,720\naudio", Streams(Path.Combine(root, "KlipMixer/Render.mp4")));
        Assert.True(renderDone.activeSelf);
        Assert.False(File.Exists(Path.Combine(root, "sound.m4a")) || File.Exists(video_temp));
    }
}
