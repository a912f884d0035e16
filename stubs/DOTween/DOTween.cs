// Stand-in for DOTween (namespace DG.Tweening, see README.md): tweens run over the engine's
// frames, driven by a "[DOTween]" scene object, with loops and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    public class Tween
    {
        internal readonly Action<float> m_apply;    // eases nothing: linear from 0 to 1
        internal readonly float m_duration;
        internal float m_elapsed;
        internal int m_loops = 1;
        internal LoopType m_loopType;
        internal TweenCallback m_onComplete;
        internal readonly UnityEngine.Object m_target;

        internal Tween(Action<float> apply, float duration, UnityEngine.Object target)
        {
            m_apply = apply;
            m_duration = duration;
            m_target = target;
            DOTweenComponent.Add(this);
        }

        // Advances the tween; false once it is complete.
        internal bool Step(float dt)
        {
            m_elapsed += dt;
            int loop = m_duration > 0 ? (int)(m_elapsed / m_duration) : int.MaxValue;
            if (m_loops >= 0 && loop >= m_loops)
            {
                m_apply(m_loopType == LoopType.Yoyo && m_loops % 2 == 0 ? 0f : 1f);
                m_onComplete?.Invoke();
                return false;
            }
            float t = (m_elapsed - loop * m_duration) / m_duration;
            m_apply(m_loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            return true;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Action<float> apply, float duration, UnityEngine.Object target = null) : base(apply, duration, target) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_loops = loops;
            t.m_loopType = loopType;
            return t;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // The start value is read when the tween is created; DOTween reads it when the tween
            // starts playing, and DOFade and DOScale differ the same way.
            float start = getter();
            return new Tweener(t => setter(start + (endValue - start) * t), duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(t =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * t;
                target.color = c;
            }, duration, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(t => target.localScale = start + (endValue - start) * t, duration, target);
        }
    }

    /// <summary>Runs the live tweens each frame; a tween whose target is destroyed is dropped.</summary>
    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent s_instance;
        readonly List<Tween> m_tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            s_instance.m_tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in m_tweens.ToArray())
            {
                bool targetGone = tween.m_target is not null && !tween.m_target;
                if (targetGone || !tween.Step(Time.deltaTime))
                {
                    m_tweens.Remove(tween);
                }
            }
        }
    }
}
