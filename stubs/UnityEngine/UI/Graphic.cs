// Stand-in for the Unity engine: UnityEngine.UI Graphic, Text and Image (state holders; nothing is drawn).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        float fill = 1f;

        public Sprite sprite;
        public Type type;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }
}
