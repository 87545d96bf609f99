/*
 * Tweens the CanvasGroup's alpha to `to` each time the object is enabled, starting from the alpha
 * captured in Awake, with the configured loops, ease and delay. onStartEvent fires at once and
 * onCompleteEvent fires at the end. Disabling destroys the tween and, when isAutoDestroy is set
 * and loop is not -1, removes the component so it plays once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class GoTweenCanvasGroupAlphaAnimation : MonoBehaviour
    {
        public float duration = 1;
        public int   loop = 1;
        public bool  isAutoDestroy = true;

        public float          to;
        public GoLoopType     loopType;
        public GoEaseType     easeType;
        public UnityEvent     onStartEvent;
        public UnityEvent     onCompleteEvent;
        [SerializeField] private float delay;
        private float    _originalAlpha;
        private GoTween   _tween;
        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
            _originalAlpha = _canvasGroup.alpha;
        }

        private void OnEnable()
        {
            // Restoring the captured alpha first makes each enable fade from the same value.
            _canvasGroup.alpha = _originalAlpha;
            if (onStartEvent != null) onStartEvent.Invoke();
            _tween = Go.to(_canvasGroup, duration, new GoTweenConfig()
                .floatProp("alpha", to)
                .setIterations(loop, loopType)
                .setEaseType(easeType)
                .setDelay(delay)
                .onComplete(onComplete =>
                {
                    if (onCompleteEvent != null) onCompleteEvent.Invoke();
                }));
        }

        private void OnDisable()
        {
            if (_tween != null) _tween.destroy();
            autoDestroy();
        }

        private void autoDestroy()
        {
            if (!isAutoDestroy) return;
            // A loop of -1 keeps the component so the endless fade restarts on re-enable.
            if (loop == -1) return;
            Destroy(this);
        }
    }
}
