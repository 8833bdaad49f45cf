// Stand-in for DOTween (DG.Tweening): DOFade only, run on the Host's frame loop. Not DOTween itself.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Moves the image's alpha to endValue over that many seconds of game time.</summary>
        public static void DOFade(this Image target, float endValue, float duration)
        {
            Host.Run(null, Fade(target.color.a, endValue, duration, alpha => target.color = new Color(target.color.r, target.color.g, target.color.b, alpha)));
        }

        public static void DOFade(this CanvasGroup target, float endValue, float duration)
        {
            Host.Run(null, Fade(target.alpha, endValue, duration, alpha => target.alpha = alpha));
        }

        private static IEnumerator Fade(float from, float to, float duration, System.Action<float> set)
        {
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                set(from + (to - from) * elapsed / duration);
                yield return null;
            }
            set(to);
        }
    }
}
