// Stand-in for the Unity engine: UnityEngine.Sprite (art is not here: a sprite is a named blank placeholder).
namespace UnityEngine
{
    public class Sprite : Object
    {
        // A placeholder is one world unit square (100 px at 100 pixels per unit), centred on its pivot.
        public Bounds bounds { get; } = new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));

        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }
}
