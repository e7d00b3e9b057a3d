// Stand-in for the Unity engine: UnityEngine.Input touches (set by EngineHost.SetTouch for one frame) and Camera.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount => EngineHost.touches.Length;
        public static Touch[] touches => (Touch[])EngineHost.touches.Clone();
        public static Touch GetTouch(int index) => EngineHost.touches[index];
    }

    // Screen and world coordinates are the same here.
    public class Camera : Behaviour
    {
        // The first enabled camera tagged MainCamera; one is made if the scene has none.
        public static Camera main
        {
            get
            {
                foreach (Component c in EngineHost.components.ToArray())
                    if (c is Camera cam && !cam.destroyed && cam.enabled && cam.CompareTag("MainCamera") && cam.gameObject.activeInHierarchy) return cam;
                return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
