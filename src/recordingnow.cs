/*
 * Records what the first camera renders to an mp4 through a native encoder, timed to the length of
 * an audio clip. getCap builds a RenderTexture at the chosen size and shows it in sour. record
 * initializes the encoder with that size and path, and recordingenter then plays the clip. While
 * recording is true, Update points the camera at rt and passes the native texture ID to draw each
 * frame. Once the clip's length has passed, the encoder stops and saveVideo_mix on the same
 * GameObject merges the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
public class recordingnow : MonoBehaviour
{

    public GameObject recording_panel;
    AndroidJavaObject javaObj;
    public Camera CamRecord;
    public RawImage sour;
    public AudioSource sour_audio;
    string path;
    RenderTexture rt;
    bool recording;
    /// <summary>
    /// Output size in pixels; it stays 1280x720 until change_res picks another.
    /// </summary>
    float width = 1280f;
    float height = 720f;
    AndroidJavaObject GetJavaObject()
    {
        if (this.javaObj == null)
        {
            this.javaObj = new AndroidJavaObject("com.sonth.renderflare.RenderFlareVideo");
        }
        return this.javaObj;
    }
    void Start()
    {
        getCap();
    }
    /// <summary>
    /// ID 1 gives 640x360, 2 gives 1280x720 and 3 gives 1920x1080; any other ID keeps the size but
    /// still rebuilds rt.
    /// </summary>
    public void change_res(int changeID)
    {
        if (changeID == 1)
        {
            width = 640f;
            height = 360f;
        }
        else if (changeID == 2)
        {
            width = 1280f;
            height = 720f;
        }
        else if (changeID == 3)
        {
            width = 1920f;
            height = 1080f;
        }
        getCap();
    }
    void getCap()
    {
        // video_temp.mp4 in the storage root, the file saveVideo_mix later merges.
        path = Application.persistentDataPath.Replace("Android/data/klip.mix.mixels.edjing.vivamusic/files", "video_temp.mp4");
        if (!rt)
        {
            rt = new RenderTexture((int)width, (int)height, 32);

        }
        else
        {
            // The old RenderTexture is released before it is dropped, so its GPU memory is freed.
            rt.Release();
            rt = new RenderTexture((int)width, (int)height, 32);
        }
        // allCameras[0] is the first enabled camera, so CamRecord can change as cameras are
        // toggled.
        CamRecord = Camera.allCameras[0];
        if (sour)
        {
            sour.texture = rt;
        }
    }
    public void record()
    {
        // init gets the same size as rt, whose texture draw later passes on.
        GetJavaObject().Call("init", (int)width, (int)height, path);
        StartCoroutine(recordingenter());

    }
    IEnumerator recordingenter()
    {
        sour_audio.loop = false;
        sour_audio.Stop();
        yield return new WaitForEndOfFrame();
        recording_panel.SetActive(true);
        GetComponent<Button>().enabled = false;
        // ReadPixels reads the render target active at the end of the frame, not rt, into a
        // texture sized like rt; the result goes to the global thumb.
        Texture2D thumb = new Texture2D(rt.width, rt.height);
        thumb.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        thumb.Apply();
        FsmVariables.GlobalVariables.GetFsmTexture("thumb").Value = thumb;
        recording = true;
        sour_audio.Play();
        // Recording lasts exactly the clip's length in real time, so sour_audio.clip must be set.
        yield return new WaitForSecondsRealtime(sour_audio.clip.length);
        GetJavaObject().Call("stopRender");
        recording = false;
        GetComponent<saveVideo_mix>().saveVideoNow();
    }
    public void RecordOK()
    {
        // Hands the GPU handle of sour's texture to the encoder; getCap set that texture to rt.
        GetJavaObject().Call("draw", sour.texture.GetNativeTextureID());
    }
    void Update()
    {
        CamRecord = Camera.allCameras[0];
        if (CamRecord && recording)
        {
            // The camera is retargeted every frame, so whichever camera is now first also renders
            // into rt.
            CamRecord.targetTexture = rt;
            RecordOK();
        }
    }
}
