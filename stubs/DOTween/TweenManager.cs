// Stand-in for DOTween's tween manager (DG.Tweening, not available here): keeps the live tweens and advances
// them once per frame on UnityEngine.EngineHost.onAnimate with the frame's deltaTime.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int lastFrame;

        public static void Add(Tween tween)
        {
            // EngineHost.Reset restarts the frame count: drop the tweens left over from before a reset (here and in
            // Update), and subscribe once.
            if (Time.frameCount < lastFrame)
            {
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
            EngineHost.onAnimate -= Update;
            EngineHost.onAnimate += Update;
            tweens.Add(tween);
        }

        private static void Update(float deltaTime)
        {
            if (Time.frameCount < lastFrame)
            {
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
            // Tweens made during this pass (e.g. in an OnComplete) start stepping on the next frame.
            Tween[] current = tweens.ToArray();
            foreach (Tween tween in current)
            {
                tween.Step(deltaTime);
            }
            tweens.RemoveAll(tween => !tween.isActive);
        }
    }
}
