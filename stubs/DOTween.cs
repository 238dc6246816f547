// Stand-in for DOTween (DG.Tweening): the scale tween that the scripts start, run evenly over game time
// by the engine stand-in's steps.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var tween = target.gameObject.AddComponent<ScaleTween>();
            tween.from = target.localScale;
            tween.to = endValue;
            tween.duration = duration;
        }
    }

    class ScaleTween : MonoBehaviour
    {
        internal Vector3 from, to;
        internal float duration, elapsed;

        void Update()
        {
            elapsed += Time.deltaTime;
            transform.localScale = from + (to - from) * System.Math.Min(1, elapsed / duration);
        }
    }
}
