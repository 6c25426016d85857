// Stand-in for Unity's video player (UnityEngine.Video). The video decoder is plain: Prepare()
// raises prepareCompleted at once and nothing is decoded.
namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip,
        Url
    }

    public class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public VideoClip clip;

        public void Prepare() => prepareCompleted?.Invoke(this);
    }
}
