/*
 * Draws a 512-bar spectrum: Start spawns one copy of rota01 per frequency bin, and Update sets
 * each bar's height from its bin every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class sound_spec : MonoBehaviour
{

    public AudioSource audi01;
    float[] freqData = new float[512];
    public GameObject rota01;
    List<GameObject> bars;

    void Start()
    {
        bars = new List<GameObject>();
        for (int i = 0; i < freqData.Length; i++)
        {
            // Bars sit 1/102.4 units apart, so bar 511 lands about 4.99 units to the right.
            Vector3 spawnPosition = new Vector3(transform.position.x + (i / 102.4f), transform.position.y);

            GameObject bar = Instantiate(rota01, spawnPosition, transform.rotation);
            bar.name = bar.name + i;
            bars.Add(bar);

        }
    }

    void Update()
    {



        audi01.GetSpectrumData(freqData, 0, FFTWindow.Rectangular);

        for (int i = 0; i < freqData.Length; i++)
        {
            // Height is the bin value times 10 plus this object's own y scale; for example, 0.05
            // with scale 1 gives 1.5.
            bars[i].transform.localScale = new Vector3(bars[i].transform.localScale.x, (freqData[i] * 10f) + transform.localScale.y);




        }
    }
}
