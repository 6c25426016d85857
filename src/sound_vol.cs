/*
 * Turns the overall loudness of audi01 into a z rotation that eases toward Myrotate plus a
 * loudness offset.
 */
using UnityEngine;

public class sound_vol : MonoBehaviour
{
    public AudioSource audi01;
    float[] freqData = new float[512];
    public float value01;
    public float rate;
    public float val01;
    public float Myrotate;
    // Use this for initialization
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
        audi01.GetSpectrumData(freqData, 0, FFTWindow.Rectangular);
        for (int i = 0; i < freqData.Length; i++)
        {
            // val01 keeps last frame's value and is divided by i + 1 at each bin, so later bins
            // weigh far less.
            val01 = (val01 + freqData[i]) / (i + 1);
        }
        value01 = val01 * rate * 1000;
        // Moves 5% toward the target each frame; a value01 of 13 adds 2 degrees to Myrotate.
        transform.rotation = Quaternion.Euler(Vector3.Lerp(transform.rotation.eulerAngles, new Vector3(0, 0, Myrotate + (value01 / 6.5f)), 0.05f));
    }

}
