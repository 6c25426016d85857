// Stand-in for Unity's UI (UnityEngine.UI): only the members that src/ uses. Nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
