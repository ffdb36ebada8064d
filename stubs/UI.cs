// Stand-in for the Unity engine's UI components: only the members the game's scripts call.
namespace UnityEngine.UI
{
    public sealed class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public sealed class Button : Behaviour
    {
        public bool interactable = true;
    }

    public sealed class Image : Behaviour
    {
        public Sprite sprite;
    }
}
