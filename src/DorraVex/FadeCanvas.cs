/*
 * Fades a full-screen overlay image each time the GameObject is enabled. OnEnable snaps the
 * overlay to startColor and tweens it to endColor with cubic-in easing. When the fade completes,
 * it raises onComplete unless callbacks were turned off, then deactivates its own GameObject.
 * Enabling the object again replays the fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DorraVex
{
    public class FadeCanvas : MonoBehaviour
    {
        [SerializeField] private Image overlay;
        [SerializeField] private Color startColor = Color.black;
        [SerializeField] private Color endColor = Color.clear;
        [SerializeField] private float fadeInDuration = 0.4f;
        public UnityEngine.Events.UnityEvent onComplete;
        /// <summary>
        /// Set through ShouldFadeInFinishedNeedCallback before enabling; the value carries over to
        /// every later fade until it is changed.
        /// </summary>
        private bool _shouldCallback = true;
        private GoTweenConfig _tweenConfig;

        public void ShouldFadeInFinishedNeedCallback(bool shouldCallback)
        {
            _shouldCallback = shouldCallback;
        }

        void OnEnable()
        {
            overlay.color = startColor;
            // The tween config is built once and reused, so endColor and the completion handler
            // are read only on the first enable. Editing endColor later has no effect on this
            // instance.
            if (_tweenConfig == null)
            {
                _tweenConfig = new GoTweenConfig();
                _tweenConfig.colorProp("color", endColor, false);
                _tweenConfig.easeType = GoEaseType.CubicIn;
                _tweenConfig.onCompleteHandler = FadeInFinished;
            }

            Go.to(overlay, fadeInDuration, _tweenConfig);
        }

        private void FadeInFinished(AbstractGoTween tween)
        {
            if (_shouldCallback)
            {
                this.onComplete.Invoke();
            }

            // Deactivating here is what lets the next SetActive(true) call OnEnable and run the
            // fade again.
            gameObject.SetActive(false);
        }
    }
}
