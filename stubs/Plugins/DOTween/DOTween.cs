// Stands in for DOTween's DOTween class: runs every live tween once a frame on the unscaled clock.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        public static void Init()
        {
            Hook();
        }

        // Unsubscribing first keeps exactly one subscription, even after the host cleared its event.
        static void Hook()
        {
            EngineHost.FrameUpdate -= Update;
            EngineHost.FrameUpdate += Update;
        }

        internal static void Add(Tweener tween)
        {
            Hook();
            tweens.Add(tween);
        }

        // Tweens ignore Time.timeScale, so they keep running while the game is paused.
        static void Update()
        {
            float dt = Time.unscaledDeltaTime;
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.Step(dt)) continue;
                tweens.Remove(tween);
                if (tween.Finished) tween.Complete();
            }
        }
    }
}
