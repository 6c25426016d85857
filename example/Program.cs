// The host's part, as the scenes would play it: builds each scene from the real classes with blank
// placeholder art, runs it through the engine stand-in's player loop and presses what a user
// presses. Usage: dotnet run --project example -- SONG
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;
using zilni.com.addsound;

// Exactly one argument is accepted, the song file; any other count prints the usage and exits with
// code 1.
if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- SONG");
    return 1;
}
string root = Application.storageRoot;
// A global PlayMaker string; globals outlive Engine.LoadScene, so the value set here is still
// there in the later scenes.
FsmString myAudio = FsmVariables.GlobalVariables.GetFsmString("myAudio");
// Every object made here joins the current scene, because the GameObject constructor adds itself
// to Engine.objects.
T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();
Texture[] Blank() => new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4) };
FsmTexture Global(string name) => FsmVariables.GlobalVariables.GetFsmTexture(name);

// 1. Pick scene: the song is picked and converted.
pickpick pick = Add<pickpick>(ControlClass.receiver);
pick.gameObject.AddComponent<Button>();
PlayMakerFSM pickFsm = pick.gameObject.AddComponent<PlayMakerFSM>();
pick.panelll = new GameObject("panel");
// A relative SONG argument is resolved against the current directory here.
myAudio.Value = Path.GetFullPath(args[0]);
// The first frame runs Start on pickpick, so Pickdone comes after it.
Engine.Frame();
pick.Pickdone();
Engine.RunUntil(() => pickFsm.sentEvents.Contains("y"));
Console.WriteLine($"pick: myAudio = {myAudio.Value}; files in {root}: {string.Join(", ", Directory.GetFiles(root).Select(Path.GetFileName))}");

// 2. Mask scene: a mask step up and down, a photo, then the last photo reused.
Engine.LoadScene();
obamaCaap mask = Add<obamaCaap>("mask");
PlayMakerFSM maskFsm = mask.gameObject.AddComponent<PlayMakerFSM>();
(mask.resultOBJ, mask.texttext, mask.alphaMask, mask.preview) = (Add<RawImage>("result"), Add<RawImage>("text"), Add<RawImage>("alphaMask"), Add<RawImage>("preview"));
(mask.textAlpha, mask.textAlpha_PNG, mask.previewPNG) = (Blank(), Blank(), Blank());
mask.camScript = Add<getFrontcam>("front camera");
mask.camScript.camView = mask.camScript.gameObject.AddComponent<RawImage>();
mask.cam = Add<Camera>("camera");
mask.cam.targetTexture = new RenderTexture(256, 256, 24);
mask.lastUse = Add<PlayMakerFSM>("lastUse");
Engine.Frame();
mask.UpScale();
Console.Write($"mask: up to {mask.iii}");
mask.DownScale();
// IndexOf gives -1 when the global alphaType texture is none of the textAlpha entries.
Console.WriteLine($", down to {mask.iii}; alphaType is mask {Array.IndexOf(mask.textAlpha, Global("alphaType").Value)}");
mask.recandRec();
Engine.RunUntil(() => maskFsm.sentEvents.Contains("y"));
// The last-is-obama check compares references, not pixels.
Console.WriteLine($"photo: obama {Global("obama").Value.width}x{Global("obama").Value.height}, last is obama: {Global("last").Value == Global("obama").Value}, FSM got y");
// useTexture is called with no argument; if it returns IEnumerator, SendMessage starts it as a
// coroutine.
mask.gameObject.SendMessage("useTexture");
Engine.RunUntil(() => mask.lastUse.sentEvents.Contains("y"));
Console.WriteLine($"reuse: front camera playing: {mask.camScript.frontCam.isPlaying}, lastUse got y");

// 3. Main scene: the character dances to the song, changes costume, and the scene is recorded.
Engine.LoadScene();
// LoadScene removed the mask scene's camera, so this is the main scene's only camera.
Add<Camera>("camera");
soundmanager sound = Add<soundmanager>("character");
(sound.MainMain, sound.beat, sound.audi01) = (true, true, Add<AudioSource>("song"));
(sound.body_fsm, sound.head_fsm, sound.mouth_fsm, sound.mong_fsm, sound.FXfsm) = (Add<PlayMakerFSM>("body"), Add<PlayMakerFSM>("head"), Add<PlayMakerFSM>("mouth"), Add<PlayMakerFSM>("mong"), Add<PlayMakerFSM>("FX"));
(sound.start01, sound.end01, sound.start02, sound.end02) = (0, 14, 10, 14);
(sound.rate, sound.rate_head, sound.ratemouth, sound.rate_mong) = (25f, 1000f, 1f, 1000f);
(sound.light01, sound.light02, sound.light03) = (Add<SpriteRenderer>("light01"), Add<SpriteRenderer>("light02"), Add<SpriteRenderer>("light03"));
foreach (SpriteRenderer light in new[] { sound.light01, sound.light02, sound.light03 }) light.gameObject.AddComponent<PlayMakerFSM>();
sound_spec bars = Add<sound_spec>("bars");
(bars.audi01, bars.rota01) = (sound.audi01, new GameObject("rota01"));
sound_vol tilt = Add<sound_vol>("tilt");
(tilt.audi01, tilt.rate, tilt.Myrotate) = (sound.audi01, 100000f, 10f);
swapBody costume = Add<swapBody>("costume");
// Each public instance field declared on swapBody is filled. A Sprite[] field gets two sprites
// named after the field with " 0" and " 1" appended; any other field gets a SpriteRenderer on a
// new object named after the field.
foreach (FieldInfo field in typeof(swapBody).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
{
    field.SetValue(costume, field.FieldType == typeof(Sprite[]) ? new[] { new Sprite { name = field.Name + " 0" }, new Sprite { name = field.Name + " 1" } } : Add<SpriteRenderer>(field.Name));
}
// The same name as the pick object, which LoadScene removed, so plugin answers to "pickMethod" now
// reach this object's behaviours.
recordingnow recorder = Add<recordingnow>(ControlClass.receiver);
recorder.gameObject.AddComponent<Button>();
saveVideo_mix save = recorder.gameObject.AddComponent<saveVideo_mix>();
(recorder.recording_panel, save.recording_panel, save.renderDone) = (new GameObject("recording"), GameObject.Find("recording"), new GameObject("renderDone"));
recorder.recording_panel.SetActive(false);
(recorder.sour, recorder.sour_audio) = (Add<RawImage>("sour"), sound.audi01);
Engine.Frame();
costume.Changespr(1);
// Thirty frames at 1/30 s is one second of song time.
Engine.Run(30);
// A float that was never set is created on first read, so this prints 0.
float Value(PlayMakerFSM fsm) => fsm.FsmVariables.GetFsmFloat("value").Value;
Console.WriteLine($"main: song {sound.audi01.clip?.length:F1} s, playing: {sound.audi01.isPlaying}; body {Value(sound.body_fsm):F3}, head {Value(sound.head_fsm):F3}, mouth {Value(sound.mouth_fsm):F3}, mong {Value(sound.mong_fsm):F3}; flashes {sound.FXfsm.sentEvents.Count}");
// MaxBy returns the index in 0..511 whose clone has the tallest y scale, taking the first on ties.
// Each clone is looked up by name.
Console.WriteLine($"spectrum: tallest bar {GameObject.Find("rota01(Clone)" + Enumerable.Range(0, 512).MaxBy(i => GameObject.Find("rota01(Clone)" + i).transform.localScale.y)).name}, tilt {tilt.transform.rotation.eulerAngles.z:F2}");
Console.WriteLine($"costume: {costume.body_spr.sprite.name}, {costume.rightfoot_spr.sprite.name}, {costume.dress_spr.sprite.name}");
recorder.change_res(1);
recorder.record();
// Waits up to 100000 frames, about 3333 seconds of game time, for renderDone to become active.
Engine.RunUntil(() => save.renderDone.activeSelf, 100000);
Console.WriteLine($"record: {recorder.sour.texture.width}x{recorder.sour.texture.height}, video {Path.Combine(root, "KlipMixer/Render.mp4")}");
return 0;
