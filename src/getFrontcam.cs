using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the front-facing device camera on camView from Start until stopload stops it.
/// </summary>
public class getFrontcam : MonoBehaviour
{

    public RawImage camView;
    public WebCamTexture frontCam;

    void Start()
    {
        foreach (WebCamDevice device in WebCamTexture.devices)
        {
            if (device.isFrontFacing)
            {
                frontCam = new WebCamTexture(device.name);
                camView.texture = frontCam;
                frontCam.Play();
            }
        }
    }
    public void stopload()
    {
        if (frontCam)
        {
            frontCam.Stop();
        }
    }
}
