// Stand-in for Unity's UI: an Image's fill and colour and a Text's string, with no drawing.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Text : Component
    {
        public string text;
    }
}
