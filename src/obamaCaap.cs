/*
 * Lets the user step through a set of alpha mask textures, and captures a camera's render target
 * as a still image. Three parallel arrays, textAlpha, textAlpha_PNG and previewPNG, are read at
 * one shared index, iii, so they need matching lengths. The chosen mask and alpha are written to
 * the PlayMaker globals alphaType and alphaMask, which Start reads back. Captures go to the
 * globals obama and last before the FSM receives the event y.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class obamaCaap : MonoBehaviour
{

    public RawImage resultOBJ;
    public RawImage texttext;
    public RawImage alphaMask;
    public RawImage preview;
    public Texture[] textAlpha;
    public Texture[] textAlpha_PNG;
    public Texture[] previewPNG;
    public Texture alphaInput;

    public getFrontcam camScript;

    public Camera cam;
    public PlayMakerFSM lastUse;

    /// <summary>
    /// Shared index into the three texture arrays; UpScale and DownScale keep it between 0 and
    /// textAlpha.Length - 1.
    /// </summary>
    public int iii;

    void Start()
    {
        // A stored alphaType that is null counts as unset, so the first texture is used; otherwise
        // the stored one is restored.
        if (!FsmVariables.GlobalVariables.GetFsmTexture("alphaType").Value)
        {
            alphaInput = textAlpha[0];
        }
        else
        {
            alphaInput = FsmVariables.GlobalVariables.GetFsmTexture("alphaType").Value;
        }
        // The index and mask image follow a restored alphaType; one not in textAlpha falls back to 0.
        iii = Mathf.Max(0, System.Array.IndexOf(textAlpha, alphaInput));
        alphaMask.texture = textAlpha_PNG[iii];
        // When a mask is stored, the preview shows that alphaMask texture rather than a previewPNG
        // entry.
        if (FsmVariables.GlobalVariables.GetFsmTexture("alphaMask").Value)
        {
            preview.texture = FsmVariables.GlobalVariables.GetFsmTexture("alphaMask").Value;

        }
        else
        {
            preview.texture = previewPNG[0];
        }
        // The choice is written back at once, so a fresh start stores textAlpha[0] and its mask.
        StartCoroutine(getalphe());
    }
    /// <summary>
    /// Both global writes happen before the first yield, so they take effect as soon as
    /// StartCoroutine is called.
    /// </summary>
    private IEnumerator getalphe()
    {
        FsmVariables.GlobalVariables.GetFsmTexture("alphaMask").Value = alphaMask.texture;
        FsmVariables.GlobalVariables.GetFsmTexture("alphaType").Value = alphaInput;
        yield return FsmVariables.GlobalVariables.GetFsmTexture("alphaType").Value;
    }
    public void recandRec()
    {
        preview.gameObject.SetActive(false);
        StartCoroutine(takeTexture());
    }
    public void UpScale()
    {
        // At the last index the call does nothing; with four textures, for example, iii stops at
        // 3.
        if (iii < textAlpha.Length - 1)
        {
            iii++;
            alphaInput = textAlpha[iii];
            alphaMask.texture = textAlpha_PNG[iii];
            preview.texture = previewPNG[iii];
            StartCoroutine(getalphe());
        }
    }
    public void DownScale()
    {
        // At index 0 the call does nothing, so iii never goes negative.
        if (iii > 0)
        {
            iii--;
            alphaInput = textAlpha[iii];
            alphaMask.texture = textAlpha_PNG[iii];
            preview.texture = previewPNG[iii];
            StartCoroutine(getalphe());
        }
    }

    /// <summary>
    /// ReadPixels copies from RenderTexture.active, so cam's target is made active first. The
    /// capture is sized from that target, so cam needs one. Without a cam the coroutine restarts
    /// itself every half second.
    /// </summary>
    IEnumerator takeTexture()
    {
        if (cam)
        {
            RenderTexture.active = cam.targetTexture;
            Texture2D capture = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
            capture.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
            capture.Apply();
            // Waits one frame before the active RenderTexture is cleared.
            yield return capture;
            RenderTexture.active = null;
            FsmVariables.GlobalVariables.GetFsmTexture("obama").Value = capture;
            // last keeps the same texture, so useTexture can later put it back into obama.
            FsmVariables.GlobalVariables.GetFsmTexture("last").Value = FsmVariables.GlobalVariables.GetFsmTexture("obama").Value;
            yield return FsmVariables.GlobalVariables.GetFsmTexture("obama").Value;
            if (FsmVariables.GlobalVariables.GetFsmTexture("obama").Value)
            {
                // The FSM gets y only for a non-null capture, after the frame has finished
                // rendering.
                yield return new WaitForEndOfFrame();
                GetComponent<PlayMakerFSM>().SendEvent("y");
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(takeTexture());
        }
    }
    /// <summary>
    /// Stops camScript, then puts the texture saved in last back into obama and sends y to lastUse.
    /// Like takeTexture, it retries every half second while there is no cam.
    /// </summary>
    IEnumerator useTexture()
    {
        if (cam)
        {
            camScript.stopload();
            FsmVariables.GlobalVariables.GetFsmTexture("obama").Value = null;
            FsmVariables.GlobalVariables.GetFsmTexture("obama").Value = FsmVariables.GlobalVariables.GetFsmTexture("last").Value;
            yield return FsmVariables.GlobalVariables.GetFsmTexture("obama").Value;
            if (FsmVariables.GlobalVariables.GetFsmTexture("obama").Value)
            {
                yield return new WaitForEndOfFrame();
                lastUse.SendEvent("y");
            }
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(useTexture());
        }
    }
    void Update()
    {

    }
}
