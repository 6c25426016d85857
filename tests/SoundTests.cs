/*
 * Tests the soundtrack loader, the character animation driven by the playing sound, and the
 * spectrum visuals, all fed through the shared speaker AudioSource. Sound files are made with
 * ffmpeg and loaded into the speaker through WWW file URLs. The character's FSMs each expose a
 * float named value, which the assertions read. The start, end and rate fields are fixed numbers,
 * so the expected ranges below depend on them.
 */
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class SoundTests : SceneTest
{
    /// <summary>
    /// The one source that every component under test reads from.
    /// </summary>
    readonly AudioSource audi01 = Add<AudioSource>("speaker");

    /// <summary>
    /// Looping keeps the sound going however many steps a test runs.
    /// </summary>
    void Play(string wave)
    {
        audi01.clip = new WWW("file://" + wave).GetAudioClip(false);
        audi01.loop = true;
        audi01.Play();
    }

    /// <summary>
    /// One second of a 600 Hz sine.
    /// </summary>
    string Tone() => Make("tone.wav", "-f", "lavfi", "-i", "sine=frequency=600:duration=1");

    /// <summary>
    /// MainMain true loads the myAudio song, and false waits for a video player, as the tests using
    /// each value show. Each light gets its own PlayMakerFSM so that beat flashes can be counted.
    /// </summary>
    soundmanager Character(bool MainMain)
    {
        soundmanager sound = Add<soundmanager>("character");
        (sound.audi01, sound.MainMain) = (audi01, MainMain);
        (sound.body_fsm, sound.head_fsm, sound.mouth_fsm, sound.mong_fsm, sound.FXfsm) = (Add<PlayMakerFSM>(), Add<PlayMakerFSM>(), Add<PlayMakerFSM>(), Add<PlayMakerFSM>(), Add<PlayMakerFSM>());
        (sound.start01, sound.end01, sound.start02, sound.end02) = (0, 14, 10, 14);
        (sound.rate, sound.rate_head, sound.ratemouth, sound.rate_mong) = (25f, 1000f, 1f, 1000f);
        SpriteRenderer[] lights = Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>("light")).ToArray();
        foreach (SpriteRenderer light in lights) light.gameObject.AddComponent<PlayMakerFSM>();
        (sound.light01, sound.light02, sound.light03) = (lights[0], lights[1], lights[2]);
        return sound;
    }

    /// <summary>
    /// Reads the float the component writes into the FSM's value variable.
    /// </summary>
    static float Value(PlayMakerFSM fsm) => fsm.FsmVariables.GetFsmFloat("value").Value;

    [Fact]
    public void SoundtrackLoadsThePickedSongAndReshuffles()
    {
        // myAudio names the file before the character starts; after two steps the 1-second tone is
        // loaded and playing.
        FsmVariables.GlobalVariables.GetFsmString("myAudio").Value = Tone();
        soundmanager sound = Character(true);
        sound.randomstart = new[] { AudioClip.Create("start", 88200, 1, 44100, false) };
        Engine.Run(2);
        Assert.Equal(1f, audi01.clip.length, 2);
        Assert.True(audi01.isPlaying);
        // reshufSound swaps in the randomstart clip, whose 88200 samples at 44100 Hz give a
        // duration of 2.
        sound.reshufSound();
        Assert.Same(sound.randomstart[0], audi01.clip);
        Assert.Equal(2f, sound.duration);
        // After 15 steps, seek_now matches the source's play position.
        Engine.Run(15);
        Assert.Equal(audi01.time, sound.seek_now, 3);
    }

    [Fact]
    public void SoundtrackWithoutAFileKeepsRetrying()
    {
        // A missing file leaves no clip across 10 steps. Once the file is created, two more steps
        // load and play it, so loading is retried.
        FsmVariables.GlobalVariables.GetFsmString("myAudio").Value = root + "/missing.wav";
        Character(true);
        Engine.Run(10);
        Assert.Null(audi01.clip);
        Make("missing.wav", "-f", "lavfi", "-i", "anullsrc", "-t", "1");
        Engine.Run(2);
        Assert.True(audi01.isPlaying);
    }

    [Fact]
    public void SoundtrackStartsOnceTheVideoIsPrepared()
    {
        soundmanager sound = Character(false);
        sound.videoPlayer = Add<VideoPlayer>();
        audi01.clip = AudioClip.Create("song", 44100, 1, 44100, false);
        Engine.Frame();
        Assert.True(audi01.isPlaying);
    }

    [Fact]
    public void CharacterFollowsTheToneAndSilenceClosesTheMouth()
    {
        soundmanager sound = Character(false);
        // During the tone, each FSM value lands in a range set by the rates from Character; mong
        // reaches exactly 0.25.
        Play(Tone());
        Engine.Run(5);
        Assert.InRange(Value(sound.body_fsm), 0.01f, 0.25f);
        Assert.Equal(0.25f, Value(sound.mong_fsm));
        Assert.InRange(Value(sound.head_fsm), 1f, 15f);
        Assert.InRange(Value(sound.mouth_fsm), 0.02f, 0.123f);
        // Thirty steps of silence bring the mouth to 0 and the body below 0.001.
        Play(Make("silence.wav", "-f", "lavfi", "-i", "anullsrc", "-t", "1"));
        Engine.Run(30);
        Assert.Equal(0f, Value(sound.mouth_fsm));
        Assert.True(Value(sound.body_fsm) < 0.001f);
    }

    [Fact]
    public void BeatFlashesTheLightsAtMostOnceIn035Seconds()
    {
        soundmanager sound = Character(false);
        // With beat set, nine steps give one "y" each to FXfsm and light03, and light03 takes
        // light01's colour. Three more steps bring a second FXfsm event.
        sound.beat = true;
        Engine.Frame();
        Engine.Run(9);
        Assert.Equal(new[] { "y" }, sound.FXfsm.sentEvents);
        Assert.Equal(new[] { "y" }, sound.light03.GetComponent<PlayMakerFSM>().sentEvents);
        Assert.Equal(sound.light01.color, sound.light03.color);
        Engine.Run(3);
        Assert.Equal(2, sound.FXfsm.sentEvents.Count);
    }

    [Fact]
    public void SpectrumBarsFollowTheirBins()
    {
        // sound_spec clones rota01 once per bin, named with the bin index. Bin 400 sits at x = 400
        // / 102.4, and bin 511 must exist.
        sound_spec bars = Add<sound_spec>();
        (bars.audi01, bars.rota01) = (audi01, new GameObject("rota01"));
        Play(Tone());
        Engine.Run(2);
        // Under the 600 Hz tone, bin 14 scales above 1.5 in y while bin 400 stays near 1.
        Transform peak = GameObject.Find("rota01(Clone)14").transform, quiet = GameObject.Find("rota01(Clone)400").transform;
        Assert.Equal(400 / 102.4f, quiet.position.x, 4);
        Assert.True(GameObject.Find("rota01(Clone)511"));
        Assert.True(peak.localScale.y > 1.5f && quiet.localScale.y < 1.01f);
    }

    [Fact]
    public void SpectrumTiltEasesTowardMyrotatePlusTheLevel()
    {
        // The large rate makes value01 grow quickly. After one frame the z angle is 0.05 of the
        // target 10 + value01 / 6.5, and after 200 steps it reaches that target.
        sound_vol tilt = Add<sound_vol>();
        (tilt.audi01, tilt.rate, tilt.Myrotate) = (audi01, 100000f, 10f);
        Play(Tone());
        Engine.Frame();
        float first = tilt.transform.rotation.eulerAngles.z;
        Engine.Run(200);
        Assert.True(tilt.value01 > 1f);
        Assert.Equal(0.05f * (10f + tilt.value01 / 6.5f), first, 2);
        Assert.Equal(10f + tilt.value01 / 6.5f, tilt.transform.rotation.eulerAngles.z, 1);
    }
}
