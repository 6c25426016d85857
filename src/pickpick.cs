/*
 * Takes the media path held in the PlayMaker global string myAudio and turns it into a wav file
 * through a native Android class. Pickdone chooses the route by extension: .mp4 goes straight to
 * the native split step, supported audio is first copied into a shared folder and converted to
 * m4a, and anything else sends the event y at once. pickMethod handles the result strings of these
 * steps, with finishedSteps carrying state between calls. Every path replaces the app's
 * Android/data/.../files segment of persistentDataPath, so
 * /storage/emulated/0/Android/data/<package>/files becomes /storage/emulated/0/sound.m4a.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using System.IO;
public class pickpick : MonoBehaviour
{

    /// <summary>
    /// Cached handle to the native Java class, created on first use by GetJavaObject.
    /// </summary>
    AndroidJavaObject javaObj;
    public GameObject panelll;
    string extension;
    int finishedSteps;
    /// <summary>
    /// Creates the AndroidJavaClass once and reuses it; all calls through it are static calls.
    /// </summary>
    AndroidJavaObject GetJavaObject()
    {
        if (this.javaObj == null)
        {
            this.javaObj = new AndroidJavaClass("zilni.com.addsound.ControlClass");
        }
        return this.javaObj;
    }
    void Start()
    {
        // The panel starts hidden at zero scale, and Pickdone shows it.
        panelll.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Ensures the shared folder exists and copies the picked file into it, overwriting any earlier
    /// copy. It then waits three seconds before asking the native class to convert that copy to
    /// sound.m4a.
    /// </summary>
    IEnumerator copyFile()
    {
        if (!Directory.Exists(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "KlipMixer")))
        {
            Directory.CreateDirectory(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "KlipMixer"));
        }
        // The copy is named audio.<ext>, and extension already begins with a dot, so the name gets
        // two dots (for example "audio..mp3"). convertToM4A and the later delete use the same name.
        File.Copy(FsmVariables.GlobalVariables.GetFsmString("myAudio").Value, Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "/KlipMixer/audio.") + extension, true);
        Debug.Log(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "/KlipMixer/audio.") + extension);
        yield return new WaitForSeconds(3f);
        GetJavaObject().CallStatic("convertToM4A", "file://" + Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "/KlipMixer/audio.") + extension, Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"));
        Debug.Log(FsmVariables.GlobalVariables.GetFsmString("myAudio").Value);
    }
    public void Pickdone()
    {
        // The .mp4 test comes first, so a path containing both .mp4 and an audio extension takes
        // the video route.
        if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".mp4"))
        {
            GetJavaObject().CallStatic("split", "file://" + FsmVariables.GlobalVariables.GetFsmString("myAudio").Value, Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"));
            Debug.Log(FsmVariables.GlobalVariables.GetFsmString("myAudio").Value);
        }
        else
        {
            if ((FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".mp3")) || (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".wav")) || (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".m4a")) || (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".ogg")))
            {
                // The first match wins in the order mp3, wav, m4a, ogg; for /sdcard/a.ogg,
                // extension becomes .ogg.
                if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".mp3"))
                {
                    extension = ".mp3";
                }
                else if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".wav"))
                {
                    extension = ".wav";
                }
                else if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".m4a"))
                {
                    extension = ".m4a";
                }
                else if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value.Contains(".ogg"))
                {
                    extension = ".ogg";
                }
                StartCoroutine(copyFile());
            }
            else
            {
                // Unsupported files skip conversion and advance the FSM directly.
                GetComponent<PlayMakerFSM>().SendEvent("y");
            }
        }
        // The panel is shown on every route, including the unsupported one.
        panelll.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    public void pickMethod(string result)
    {
        Debug.Log("converting... " + result);
        if (result == "0")
        {
            // The first "0" of a pick starts the wav step; the second finishes the pick and resets
            // finishedSteps for the next one.
            if (finishedSteps == 0)
            {
                Debug.Log("Loaded");
                finishedSteps++;
                // Converts sound.m4a, written by split or convertToM4A, into sound.wav beside it.
                GetJavaObject().CallStatic("convertToWAV", Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"), Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.wav"));
            }
            else if (finishedSteps > 0)
            {
                finishedSteps = 0;
                // Removes the copied source from the shared folder, rebuilding its name from
                // extension as copyFile did.
                File.Delete(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "/KlipMixer/audio.") + extension);
                Debug.Log("done02");
                // From here on, myAudio points at the converted wav instead of the picked file.
                FsmVariables.GlobalVariables.GetFsmString("myAudio").Value = Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.wav");
                GetComponent<PlayMakerFSM>().SendEvent("y");
            }
        }
        else if (result == "1")
        {
            // A "1" result runs split again on the path in myAudio, writing sound.m4a.
            GetJavaObject().CallStatic("split", "file://" + FsmVariables.GlobalVariables.GetFsmString("myAudio").Value, Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"));
        }



    }
    void Update()
    {
        // The button is enabled whenever myAudio is non-null, so an empty string still enables it.
        if (FsmVariables.GlobalVariables.GetFsmString("myAudio").Value != null)
        {
            GetComponent<Button>().interactable = true;
        }
        else
        {
            GetComponent<Button>().interactable = false;
        }
    }
}
