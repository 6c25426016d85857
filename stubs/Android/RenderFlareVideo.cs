// Replacement for the Android Java plugin com.sonth.renderflare.RenderFlareVideo, which can't be
// had here: Debian's ffmpeg encodes the frames into an MP4 file at the player loop's frame rate.
using System;
using System.Diagnostics;
using UnityEngine;

namespace com.sonth.renderflare
{
    public class RenderFlareVideo
    {
        Process encoder;
        byte[] frame;

        public void init(int width, int height, string path)
        {
            frame = new byte[width * height * 4];
            encoder = Ffmpeg.Start(true, "-f", "rawvideo", "-pix_fmt", "rgba", "-s", width + "x" + height, "-r", Math.Round(1 / Time.deltaTime).ToString(),
                "-i", "-", "-c:v", "libx264", "-preset", "ultrafast", "-pix_fmt", "yuv420p", path);
        }

        /// <summary>Adds the pixels of the texture with that ID as one frame.</summary>
        public void draw(int textureID)
        {
            Array.Clear(frame);
            Texture texture = Texture.FromNativeID(textureID);
            if (texture) Array.Copy(texture.pixels, frame, Math.Min(frame.Length, texture.pixels.Length));
            encoder.StandardInput.BaseStream.Write(frame);
        }

        public void stopRender()
        {
            encoder.StandardInput.Close();
            encoder.WaitForExit();
        }
    }
}
