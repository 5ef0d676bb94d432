// Stand-in for Unity's UI (UnityEngine.UI), not Unity itself: plain holders that the scripts write
// to and the player prints. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;
    }

    public class Button : Behaviour
    {
        /// <summary>The Image on the button's object.</summary>
        public Image image { get { return GetComponent<Image>(); } }
    }
}
