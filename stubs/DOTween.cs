// Stand-in for DOTween (DG.Tweening), written from this project's calls (it is not DOTween's code):
// DOScale tweens a transform's scale over the frames and then runs OnComplete; DOTweenAnimation, an
// Inspector-made animation, only keeps whether it plays, since nothing is drawn here.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Linear from the scale at the call to endValue in duration seconds of frames.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tween = new Tweener();
            Vector3 start = target.localScale;
            float elapsed = 0;
            Engine.tickers.Add(() =>
            {
                if (target == null) return false;
                elapsed += Time.deltaTime;
                float t = Mathf.Lerp(0, 1, duration > 0 ? elapsed / duration : 1);
                target.localScale = start + (endValue - start) * t;
                if (t < 1) return true;
                tween.onComplete?.Invoke();
                return false;
            });
            return tween;
        }
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public string id;
        public bool isPlaying;

        /// <summary>Restarts the animations of this object that have the given id.</summary>
        public void DORestartById(string id)
        {
            foreach (DOTweenAnimation animation in gameObject.GetComponents<DOTweenAnimation>())
                if (animation.id == id) animation.isPlaying = true;
        }

        public void DOPause() => isPlaying = false;
    }
}
