/*
 * Merges the recorded video_temp.mp4 with sound.m4a into Render.mp4 in a shared folder through a
 * native Android class. recordingnow calls saveVideoNow when recording ends, and pickMethod then
 * handles the outcome string.
 */
using UnityEngine;
using System.IO;
public class saveVideo_mix : MonoBehaviour
{

    public static string pathvideo;
    public static string pathsound;
    public GameObject recording_panel;
    public GameObject renderDone;
    /// <summary>
    /// Cached native handle, created once on first use.
    /// </summary>
    AndroidJavaObject javaObj;
    AndroidJavaObject GetJavaObject()
    {
        if (this.javaObj == null)
        {
            this.javaObj = new AndroidJavaObject("zilni.com.addsound.ControlClass");
        }
        return this.javaObj;
    }
    void Start()
    {
        // renderDone stays hidden until a merge succeeds.
        renderDone.SetActive(false);
    }


    public void saveVideoNow()
    {
        // The output folder is created first, so the merge has somewhere to write.
        if (!Directory.Exists(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "KlipMixer")))
        {
            Directory.CreateDirectory(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "KlipMixer"));
        }
        // Passes the temp video, sound.m4a and the Render.mp4 target path, in that order, all
        // under the storage root.
        GetJavaObject().CallStatic("merge", Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "video_temp.mp4"), Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"), Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "KlipMixer/Render.mp4"));
    }
    /// <summary>
    /// Called from the native side once the merge ends. Only a success ("0") shows the done panel
    /// and deletes the temp files; a failed merge keeps the recording and the sound.
    /// </summary>
    public void pickMethod(string result)
    {
        Debug.Log(result);
        // The recording panel is hidden on every result, failures included.
        recording_panel.SetActive(false);
        if (result != "0")
        {
            return;
        }
        renderDone.SetActive(true);
        File.Delete(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "video_temp.mp4"));
        File.Delete(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.m4a"));
        File.Delete(Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "sound.wav"));
    }
    void Update()
    {

    }
}
