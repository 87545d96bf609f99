/*
 * Tweens the Graphic's color to `to` each time the object is enabled, starting from the color
 * captured in Awake, with the configured loops, ease and delay. onStartEvent fires at once and
 * onCompleteEvent fires at the end. Disabling destroys the tween and, when isAutoDestroy is set
 * and loop is not -1, removes the component so the effect runs once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraVex
{
    public class GoTweenColorAnimation : MonoBehaviour
    {
        public float      duration = 1;
        public int        loop = 1;
        public bool       isAutoDestroy = true;
        
        public Color      to;
        public GoLoopType loopType;
        public GoEaseType easeType;
        public UnityEvent onStartEvent;
        public UnityEvent onCompleteEvent;
        [SerializeField] private float delay;

        private Color _originalColor;
        private GoTween _tween;
        private Graphic _graphic;

        private void Awake() {
            _graphic = GetComponent<Graphic>();
            _originalColor = _graphic.color;
        }

        private void OnEnable()
        {
            // Restoring the captured color first makes each enable start from the same color.
            _graphic.color = _originalColor;
            if (onStartEvent != null) onStartEvent.Invoke();
            _tween = Go.to(_graphic, duration, new GoTweenConfig()
                .colorProp("color", to)
                .setIterations(loop, loopType)
                .setEaseType(easeType)
                .setDelay(delay)
                .onComplete(_ =>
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
            // A loop of -1 keeps the component so the endless tween restarts on re-enable.
            if (loop == -1) return;
            Destroy(this);
        }
    }
}
