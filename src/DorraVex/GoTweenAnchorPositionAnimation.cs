/*
 * Tweens this RectTransform's anchored position to `to` each time the object is enabled, starting
 * from the position captured in Awake, with the configured loops, ease and delay. onStartEvent
 * fires immediately and onCompleteEvent fires when the tween finishes. Disabling destroys the
 * running tween and, when isAutoDestroy is set and loop is not -1, removes the component so it
 * plays only once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class GoTweenAnchorPositionAnimation : MonoBehaviour
    {
        public float duration = 1;
        public int loop = 1;
        public bool isAutoDestroy = true;

        public Vector3 to;
        public GoLoopType loopType;
        public GoEaseType easeType;
        public UnityEvent onStartEvent;
        public UnityEvent onCompleteEvent;

        private RectTransform _rectTransform;
        private Vector3 _originalAnchorPos;
        private GoTween _tween;

        [SerializeField] private float delay;

        private void Awake() {
            _rectTransform     = GetComponent<RectTransform>();
            _originalAnchorPos = _rectTransform.anchoredPosition;
        }

        private void OnEnable()
        {
            // Resetting first makes every enable replay from the same start, wherever an earlier
            // run stopped.
            _rectTransform.anchoredPosition = _originalAnchorPos;
            if (onStartEvent != null) onStartEvent.Invoke();
            _tween = Go.to(_rectTransform, duration, new GoTweenConfig()
                .anchoredPosition(to)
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
            // A loop of -1 keeps the component, so the endless tween restarts on the next enable.
            if (loop == -1) return;
            Destroy(this);
        }
    }
}
