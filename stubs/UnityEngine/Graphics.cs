// Stand-in for the Unity engine's textures, cameras, sprites and device camera. There is no
// renderer: a texture's pixels (RGBA, 4 bytes each) start blank and stay blank unless copied, and
// the device camera shows nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        static readonly Dictionary<int, Texture> native = new Dictionary<int, Texture>();
        byte[] data;
        int nativeID;

        public int width { get; protected set; }
        public int height { get; protected set; }

        internal byte[] pixels => data ??= new byte[width * height * 4];

        /// <summary>Names the texture by a number under which the plugins find it again.</summary>
        public int GetNativeTextureID()
        {
            if (nativeID == 0) native[nativeID = native.Count + 1] = this;
            return nativeID;
        }

        internal static Texture FromNativeID(int id) => native.GetValueOrDefault(id);
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Copies the source rectangle of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture active = RenderTexture.active;
            if (!active) return;
            for (int row = 0; row < (int)source.height; row++)
            {
                System.Array.Copy(active.pixels, (((int)source.y + row) * active.width + (int)source.x) * 4, pixels, ((destY + row) * width + destX) * 4, (int)source.width * 4);
            }
        }

        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>There is no GPU memory here to free.</summary>
        public void Release()
        {
        }
    }

    public struct WebCamDevice
    {
        public string name;
        public bool isFrontFacing;
    }

    /// <summary>The device camera: one back and one front camera, which show nothing.</summary>
    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices = { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front", isFrontFacing = true } };
        public bool isPlaying { get; private set; }

        public WebCamTexture(string deviceName)
        {
            width = 640;
            height = 480;
        }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        public static Camera[] allCameras => Engine.objects.Where(found => found.activeSelf).Select(found => found.GetComponent<Camera>()).Where(camera => camera && camera.enabled).ToArray();
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color;
    }
}
