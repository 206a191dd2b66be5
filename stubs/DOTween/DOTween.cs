// Stand-in for DOTween (DG.Tweening, Demigiant; not available here): the jump tweens and
// OnComplete the game uses. A jump moves the target linearly from where it is when the tween
// starts to endValue, plus jumpPower times a parabolic hump per jump on y, frame by frame by
// Time.deltaTime; it lands exactly on endValue at duration and then calls OnComplete. Tweens
// whose target is destroyed are dropped.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal Transform target;
        internal bool local, started;
        internal Vector3 start, end;
        internal float jumpPower, duration, elapsed;
        internal int numJumps;
        internal TweenCallback onComplete;

        Vector3 Position
        {
            get { return local ? target.localPosition : target.position; }
            set
            {
                if (local)
                {
                    target.localPosition = value;
                }
                else
                {
                    target.position = value;
                }
            }
        }

        // Advances the tween by dt; true once it has landed.
        internal bool Step(float dt)
        {
            if (!started)
            {
                started = true;
                start = Position;
            }
            elapsed += dt;
            if (elapsed >= duration)
            {
                Position = end;
                return true;
            }
            float t = elapsed / duration;
            float hop = t * numJumps % 1f;
            Vector3 p = Vector3.Lerp(start, end, t);
            p.y += jumpPower * 4f * hop * (1f - hop);
            Position = p;
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return Jump(target, false, endValue, jumpPower, numJumps, duration);
        }

        public static Tween DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            return Jump(target, true, endValue, jumpPower, numJumps, duration);
        }

        static Tween Jump(Transform target, bool local, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            var tween = new Tween { target = target, local = local, end = endValue, jumpPower = jumpPower, numJumps = numJumps, duration = duration };
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // Hidden object that runs the tweens. They live on the instance, so tweens pending when the
    // engine's objects are destroyed go with it; a new runner is made when the old one is gone.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                }
                else if (tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
