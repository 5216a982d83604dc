// Replacement for DOTween: tweens and sequences that move their target each frame, driven by a
// kept "[DOTween]" object as in the real library, and end exactly on their end value.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, OutQuad }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public class Tween
    {
        internal Transform mTarget;
        internal float mDuration, mElapsed;
        internal Ease mEase = Ease.OutQuad;
        internal Action mCapture;
        internal Action<float> mApply;
        bool mStarted;

        /// <summary>Advances by dt; returns the time left over once complete, or -1 while running.</summary>
        internal virtual float Tick(float dt)
        {
            if (!mStarted) { mStarted = true; mCapture(); }
            mElapsed += dt;
            if (mElapsed < mDuration)
            {
                float t = mElapsed / mDuration;
                mApply(mEase == Ease.Linear ? t : t * (2 - t));
                return -1;
            }
            mApply(1);
            return mElapsed - mDuration;
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> mItems = new List<Tween>();
        internal int mLoops = 1;
        int mIndex, mLoopsDone;

        internal override float Tick(float dt)
        {
            while (mItems.Count > 0)
            {
                if (mIndex == mItems.Count)
                {
                    if (mLoops >= 0 && ++mLoopsDone >= mLoops) return dt;
                    mIndex = 0;
                    foreach (var item in mItems) item.mElapsed = 0;
                }
                float left = mItems[mIndex].Tick(dt);
                if (left < 0) return -1;
                dt = left;
                mIndex++;
            }
            return dt;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> sTweens = new List<Tween>();
        static GameObject sRunner;

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>
        /// The destroy flag is ignored here: only the tween list is emptied and the [DOTween]
        /// runner stays, whereas DOTween with destroy true also destroys its object and resets its
        /// setup.
        /// </summary>
        public static void Clear(bool destroy = false) => sTweens.Clear();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (sRunner == null)
            {
                sTweens.Clear();
                sRunner = new GameObject("[DOTween]");
                sRunner.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(sRunner);
            }
            sTweens.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (var tween in sTweens.ToList())
            {
                bool targetGone = !(tween.mTarget is null) && tween.mTarget == null;
                if (sTweens.Contains(tween) && (targetGone || tween.Tick(dt) >= 0)) sTweens.Remove(tween);
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.mEase = ease; return tween; }
        public static T SetLoops<T>(this T sequence, int loops) where T : Sequence { sequence.mLoops = loops; return sequence; }
        public static Sequence Append(this Sequence sequence, Tween tween)
        {
            DOTween.sTweens.Remove(tween);
            sequence.mItems.Add(tween);
            return sequence;
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To(Transform target, float duration, Action<Tween> capture)
        {
            var tween = new Tween { mTarget = target, mDuration = duration };
            tween.mCapture = () => capture(tween);
            return DOTween.Add(tween);
        }

        static Tween ScaleTo(Transform target, Vector3 end, float duration) => To(target, duration, tween =>
        {
            var start = target.localScale;
            tween.mApply = t => target.localScale = start + (end - start) * t;
        });

        public static Tween DOScale(this Transform target, float endValue, float duration) => ScaleTo(target, Vector3.one * endValue, duration);

        public static Tween DOScaleY(this Transform target, float endValue, float duration) =>
            ScaleTo(target, new Vector3(target.localScale.x, endValue, target.localScale.z), duration);

        /// <summary>LocalAxisAdd turns by the angles on top of the rotation it starts from.</summary>
        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => To(target, duration, tween =>
        {
            var start = target.localRotation;
            // Every mode but LocalAxisAdd slerps the shortest way to the end rotation here,
            // whereas DOTween's FastBeyond360 turns through the full angle past 360 and
            // WorldAxisAdd adds the angles about world axes.
            tween.mApply = mode == RotateMode.LocalAxisAdd
                ? t => target.localRotation = start * Quaternion.Euler(endValue * t)
                : t => target.localRotation = Quaternion.Slerp(start, Quaternion.Euler(endValue), t);
        });

        /// <summary>
        /// The complete flag is ignored: tweens are dropped where they stand, whereas DOTween with
        /// complete true first jumps them to their end values.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) =>
            DOTween.sTweens.RemoveAll(tween => tween.mTarget == (target as Transform ?? target.transform));
    }
}
