// Stand-in for the Unity engine: UnityEngine.Time over the simulated clock that EngineHost.Step advances.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.scaledTime;
        public static float deltaTime => EngineHost.deltaTime;
        public static float unscaledTime => (float)EngineHost.unscaledTime;
        public static float unscaledDeltaTime => EngineHost.unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)EngineHost.unscaledTime;
        public static int frameCount => EngineHost.frameCount;

        // A new scale takes effect from the next frame.
        public static float timeScale
        {
            get { return EngineHost.timeScale; }
            set { EngineHost.timeScale = Math.Max(0f, value); }
        }
    }
}
