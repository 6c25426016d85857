/*
 * Drives a dancing character and stage lights from the spectrum of audi01. Each frame, Update
 * reads 512 bins and folds two bin ranges into val01 and val02, plus val03 on the main instance.
 * It scales these by per-part rates and writes capped values to the float value of the body, head,
 * mouth and optional mong PlayMaker FSMs. It also times a beat from the lowest bin and starts the
 * flash and high coroutines, whose flashing and highing flags keep a second one from starting
 * early. At start, the main instance loads the audio file named by the global myAudio, and a
 * prepared videoPlayer starts playback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Video;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class soundmanager : MonoBehaviour
{

    public AudioSource audi01;
    public AudioSource audioSource;
    public GameObject rota01;
    public GameObject rota02;
    public GameObject body;
    [Header("playmaker")]
    public PlayMakerFSM mouth_fsm;
    public PlayMakerFSM head_fsm;
    public PlayMakerFSM body_fsm;
    public PlayMakerFSM mong_fsm;
    public PlayMakerFSM FXfsm;
    public float duration;
    public float seek_now;
    /// <summary>
    /// Inclusive bin ranges: start01..end01 feeds val01 and start02..end02 feeds val02, so both end
    /// values must stay below 512.
    /// </summary>
    public int start01, start02, end01, end02;
    public float val01, val02, val03;
    public AudioClip[] randomstart;
    public AudioClip[] beat_clip;
    public AudioClip[] high_clip;
    public float value01, value02, value03;
    public float rate, ratemouth, rate_head, rate_mong, volume_rate;
    public SpriteRenderer light01;
    public SpriteRenderer light02;
    public SpriteRenderer light03;
    float[] freqData = new float[512];

    public VideoPlayer videoPlayer;
    public VideoSource VideoSource;
    public VideoClip videoToPlay;
    /// <summary>
    /// Only the main instance loads myAudio, takes duration from reshuffled clips and computes
    /// val03.
    /// </summary>
    public bool MainMain;
    public bool beat;
    public bool highpass;
    public bool beatDetected;
    public bool flashing;
    public bool highing;
    public float BeatNow;
    /// <summary>
    /// Counts loud frames after a quiet one during beat timing; 3 means BeatNow has been set.
    /// </summary>
    int loudFrames;
    float timestart;


    void StartGo()
    {
        if (MainMain)
        {
            StartCoroutine(getAudionow());
        }
        preparedown();
    }

    void Start()
    {
        // Keeps the player running when the app loses focus.
        Application.runInBackground = true;
        StartGo();
    }
    IEnumerator getAudionow()
    {
        // On any load error the coroutine starts again at once, so it keeps retrying until the
        // file loads.
        WWW www = new WWW("file://" + FsmVariables.GlobalVariables.GetFsmString("myAudio").Value);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            audi01.clip = www.GetAudioClip(false);
            audi01.Play();
        }
        else
        {
            StartCoroutine(getAudionow());
        }
    }

    void videoPlayer_prepareCompleted(VideoPlayer source)
    {
        audi01.Play();
        // Unsubscribing means audi01 starts only once per Prepare call.
        videoPlayer.prepareCompleted -= videoPlayer_prepareCompleted;
    }



    void preparedown()
    {
        // Without a videoPlayer, audio starts only through getAudionow or reshufSound.
        if (videoPlayer)
        {
            videoPlayer.prepareCompleted += videoPlayer_prepareCompleted;
            videoPlayer.Prepare();
        }
    }

    public void reshufSound()
    {
        // Random.Range with int bounds excludes the upper bound, so any index of randomstart can
        // be picked.
        audi01.clip = randomstart[UnityEngine.Random.Range(0, randomstart.Length)];
        if (MainMain)
        {
            duration = audi01.clip.length;
        }
        seek_now = 0;
        audi01.Play();
    }
    IEnumerator playingNow()
    {
        yield return new WaitForSecondsRealtime(1f);
        seek_now += Time.deltaTime; if (seek_now < duration) StartCoroutine(playingNow());
    }
    void Update()
    {
        // seek_now advances with frame time only while playing and below duration.
        if (audi01.isPlaying && seek_now < duration)
        {
            seek_now += Time.deltaTime;
        }
        audi01.GetSpectrumData(freqData, 0, FFTWindow.Rectangular);
        // The average carries over from the previous frame. With start01 0, end01 1, bins 0.2 and
        // 0.1 and a prior val01 of 0, it gives 0.2 and then (0.2 + 0.1) / 2 = 0.15.
        for (int i = start01; i < end01 + 1; i++)
        {
            val01 = (val01 + freqData[i]) / (i + 1);
        }
        for (int i = start02; i < end02 + 1; i++)
        {
            val02 = (val02 + freqData[i]) / (i + 1);
        }
        if (MainMain)
        {
            for (int i = start02; i < freqData.Length; i++)
            {
                val03 = (val03 + freqData[i]) / (i + 1);
            }
            value03 = val03 * volume_rate;
        }

        // A frame with bin 0 at or below 0.08 arms beat timing and the next two louder frames are
        // counted. BeatNow is then stored and loudFrames parked at 3, so it is not stored again.
        if (freqData[0] <= 0.08f && !beatDetected)
        {
            beatDetected = true;
            timestart = Time.deltaTime;
            loudFrames = 0;
        }
        if (freqData[0] > 0.08f && beatDetected && loudFrames < 2)
        {
            loudFrames++;
            timestart = Time.deltaTime;
        }
        if (loudFrames == 2)
        {
            BeatNow = Time.deltaTime - timestart;
            loudFrames = 3;
        }
        // While beat is on, a new flash starts as soon as the previous one ends, roughly every
        // 0.35 seconds.
        if (!flashing && beat)
        {
            StartCoroutine(flashnow());
        }
        if (val02 * rate_head * 100 > 0.1f && !highing && highpass)
        {
            StartCoroutine(highnow());
        }
        // Values below 0.25 pass through and values above are capped at 0.25; exactly 0.25 leaves
        // the FSM value unchanged.
        if (val01 * rate < 0.25f)
        {
            body_fsm.FsmVariables.GetFsmFloat("value").Value = (val01 * rate);
        }
        else if (val01 * rate > 0.25f)
        {
            body_fsm.FsmVariables.GetFsmFloat("value").Value = 0.25f;
        }
        else if (val01 * rate < 0.05f)
        {
            body_fsm.FsmVariables.GetFsmFloat("value").Value = 0f;
        }

        ////mong
        if (mong_fsm)
        {
            if (val01 * rate_mong < 0.25f)
            {
                mong_fsm.FsmVariables.GetFsmFloat("value").Value = (val01 * rate_mong);
            }
            else if (val01 * rate_mong > 0.25f)
            {
                mong_fsm.FsmVariables.GetFsmFloat("value").Value = 0.25f;
            }
            else if (val01 * rate_mong < 0.05f)
            {
                mong_fsm.FsmVariables.GetFsmFloat("value").Value = 0f;
            }
        }
        ////mong


        if (val01 * rate_head < 15f)
        {
            head_fsm.FsmVariables.GetFsmFloat("value").Value = (val01 * rate_head);
        }
        else if (val01 * rate_head > 15f)
        {
            head_fsm.FsmVariables.GetFsmFloat("value").Value = 15f;
        }
        else if (val01 * rate_head < 5.0f)
        {
            head_fsm.FsmVariables.GetFsmFloat("value").Value = 0f;
        }

        // The mouth value passes between 0.02 and 0.123, is capped at 0.123 and drops to 0 at or
        // below 0.02; val02 0.001 with ratemouth 3 gives 0.06.
        if (val02 * ratemouth * 20 < 0.123f && val02 * ratemouth * 20 > 0.02f)
        {
            mouth_fsm.FsmVariables.GetFsmFloat("value").Value = (val02 * ratemouth * 20);
        }
        else if (val02 * ratemouth * 20 >= 0.123f)
        {
            mouth_fsm.FsmVariables.GetFsmFloat("value").Value = (0.123f);
        }
        else
        {
            mouth_fsm.FsmVariables.GetFsmFloat("value").Value = (0f);
        }
    }

    /// <summary>
    /// Sends y to FXfsm and to each light's FSM with one shared random color, then holds flashing
    /// for 0.35 seconds.
    /// </summary>
    IEnumerator flashnow()
    {
        flashing = true;
        FXfsm.SendEvent("y");
        Color color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
        light01.color = color;
        light02.color = color;
        light03.color = color;
        light01.GetComponent<PlayMakerFSM>().SendEvent("y");
        light02.GetComponent<PlayMakerFSM>().SendEvent("y");
        light03.GetComponent<PlayMakerFSM>().SendEvent("y");
        yield return new WaitForSeconds(0.35f);
        flashing = false;
    }
    /// <summary>
    /// Holds highing for 0.35 real seconds, which keeps Update from starting another one.
    /// </summary>
    IEnumerator highnow()
    {
        highing = true;
        yield return new WaitForSecondsRealtime(0.35f);
        highing = false;
    }
}
