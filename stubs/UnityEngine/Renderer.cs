// Stand-in for the Unity engine: UnityEngine.Renderer and SpriteRenderer (state holders; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        static readonly List<string> sortingLayers = new List<string> { "Default" };

        string layerName = "Default";
        int layerID;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material material { get; set; }

        // Layer names and ids map one to one; a new name gets the next id.
        public string sortingLayerName
        {
            get { return layerName; }
            set
            {
                layerName = string.IsNullOrEmpty(value) ? "Default" : value;
                if (!sortingLayers.Contains(layerName)) sortingLayers.Add(layerName);
                layerID = sortingLayers.IndexOf(layerName);
            }
        }

        public int sortingLayerID
        {
            get { return layerID; }
            set
            {
                layerID = value;
                layerName = value >= 0 && value < sortingLayers.Count ? sortingLayers[value] : "";
            }
        }

        // World-space box of what is drawn; an empty box at the object's position by default.
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // The sprite's box scaled and moved by the transform (rotation is not applied).
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale;
                Bounds b = sprite.bounds;
                Vector3 size = b.size, c = b.center;
                Vector3 scaled = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z));
                return new Bounds(transform.position + Vector3.Scale(c, s), scaled);
            }
        }
    }
}
