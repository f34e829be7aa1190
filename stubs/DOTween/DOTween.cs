// A working replacement for the parts of DOTween that src/ calls (written from those calls, not
// from DOTween's source): eased values, and local-move tweens that run on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public enum Ease { InOutSine }

    public static class DOVirtual {
        public static float EasedValue (float from, float to, float lifetimePercentage, Ease easeType) {
            // InOutSine: the half-cosine ease.
            return Mathf.LerpUnclamped (from, to, (1f - MathF.Cos (lifetimePercentage * Mathf.PI)) / 2f);
        }

        public static float EasedValue (float from, float to, float lifetimePercentage, AnimationCurve easeCurve) {
            return Mathf.LerpUnclamped (from, to, easeCurve.Evaluate (lifetimePercentage));
        }
    }

    public class Tweener {
        private readonly float duration;
        private readonly Action<float> apply;
        private AnimationCurve curve;
        private float elapsed;

        internal Tweener (float duration, Action<float> apply) {
            this.duration = duration;
            this.apply = apply;
            TweenRunner.Add (this);
        }

        public Tweener SetEase (AnimationCurve animCurve) {
            curve = animCurve;
            return this;
        }

        /// <summary>Advances by one frame; true once the tween has ended on its end value.</summary>
        internal bool Step (float deltaTime) {
            elapsed += deltaTime;
            float t = Mathf.Min (1f, elapsed / duration);
            apply (t >= 1f || curve == null ? t : curve.Evaluate (t));
            return t >= 1f;
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOLocalMove (this Transform target, Vector3 endValue, float duration) {
            var start = target.localPosition;
            return new Tweener (duration, e => target.localPosition = Vector3.LerpUnclamped (start, endValue, e));
        }

        public static Tweener DOLocalMoveX (this Transform target, float endValue, float duration) {
            var start = target.localPosition.x;
            return new Tweener (duration, e => {
                var position = target.localPosition;
                position.x = Mathf.LerpUnclamped (start, endValue, e);
                target.localPosition = position;
            });
        }
    }

    /// <summary>Steps every running tween once a frame, from a MonoBehaviour of its own.</summary>
    internal class TweenRunner : MonoBehaviour {
        private static TweenRunner instance;
        private readonly List<Tweener> tweens = new List<Tweener> ();

        internal static void Add (Tweener tween) {
            if (instance == null || !Host.objects.Contains (instance.gameObject)) {
                instance = new GameObject ("[DOTween]").AddComponent<TweenRunner> ();
            }
            instance.tweens.Add (tween);
        }

        private void Update () {
            tweens.RemoveAll (t => t.Step (Time.deltaTime));
        }
    }
}
