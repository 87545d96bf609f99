/*
 * Scales this transform to `to` each time the object is enabled, starting from the scale captured
 * in Awake, with the configured loops, ease and _delay. onStartEvent fires at once and
 * onCompleteEvent fires at the end. Disabling destroys the tween and, when isAutoDestroy is set
 * and loop is not -1, removes the component so it plays once.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class GoTweenLocalScaleAnimation : MonoBehaviour
    {
        public float duration = 1;
        public int   loop = 1;
        public bool  isAutoDestroy = true;
        
        public Vector3    to;
        public GoLoopType loopType;
        public GoEaseType easeType;
        public UnityEvent onStartEvent;
        public UnityEvent onCompleteEvent;
        
        private Vector3   _originalLocalScale;
        private GoTween   _tween;
        [SerializeField] private float _delay;


        private void Awake() { _originalLocalScale = transform.localScale; }
        
        private void OnEnable()
        {
            // Restoring the captured scale first makes every enable grow or shrink from the same
            // size.
            transform.localScale = _originalLocalScale;
            if (onStartEvent != null) onStartEvent.Invoke();
            _tween = Go.to(transform, duration, new GoTweenConfig()
                .scale(to)
                .setIterations(loop, loopType)
                .setEaseType(easeType)
                .setDelay(_delay)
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
            // A loop of -1 keeps the component so the endless tween restarts on re-enable.
            if (loop == -1) return;
            Destroy(this);
        }
    }
}
