// Stands in for DOTween's Tweener: one Vector3 property tweened from its value at start to an end value.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly float duration;
        Vector3 start;
        bool started;
        float elapsed;
        Ease ease = Ease.OutQuad;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // loops: -1 repeats forever; a Yoyo loop goes to the end on even loops and back on odd ones.
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops == 0 ? 1 : loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal bool Finished { get; private set; }

        // Advances by dt; false once the tween is over or its target was destroyed.
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!started)
            {
                start = getter();
                started = true;
            }
            elapsed += dt;
            bool done = loops > 0 && elapsed >= duration * loops;
            int loop;
            float p;
            if (done || duration <= 0f)
            {
                loop = loops - 1;
                p = 1f;
            }
            else
            {
                loop = (int)(elapsed / duration);
                p = (elapsed - loop * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            setter(start + (end - start) * TweenEasing.Evaluate(ease.ToString(), p));
            Finished = done;
            return !done;
        }

        internal void Complete()
        {
            if (onComplete != null) onComplete();
        }
    }
}
