// This file stands in for the DOTween tweening library: the tween list and the hidden [DOTween] object that updates it.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent component;

        internal static Tweener Add(Object target, float duration, System.Func<System.Action<float>> setup)
        {
            if (component == null)
            {
                // First tween, or the engine was reset and took the old updater with it.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                component = go.AddComponent<DOTweenComponent>();
                Object.DontDestroyOnLoad(go);
            }
            Tweener t = new Tweener(target, duration, setup);
            tweens.Add(t);
            return t;
        }

        public static int Kill(object targetOrId)
        {
            return ForTarget(targetOrId, t => t.Kill(false));
        }

        internal static int ForTarget(object target, System.Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && (object)t.target == target)
                {
                    action(t);
                    n++;
                }
            return n;
        }

        internal static void Update(float dt)
        {
            // Tweens made by callbacks during this pass start on the next frame.
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
                tweens[i].Update(dt);
            tweens.RemoveAll(t => !t.active);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
