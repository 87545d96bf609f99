/*
 * Rotates this transform's local Euler angles to `to` each time the object is enabled, starting
 * from the angles captured in Awake, with the configured loops, ease and delay. onStartEvent fires
 * at once; on completion the final angles are set and onCompleteEvent fires. Disabling destroys
 * the tween and, when isAutoDestroy is set and loop is not -1, removes the component.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class GoTweenLocalEulerAnglesAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public int   loop = 1;
        public bool  isAutoDestroy = true;
        
        public Vector3 to;
        public GoLoopType loopType;
        public GoEaseType easeType;
        public UnityEvent onStartEvent;
        public UnityEvent onCompleteEvent;
        
        [SerializeField] private float delay;
        private Vector3 _originalEulerAngles;
        private GoTween _tween;

        private void Awake()
        {
            _originalEulerAngles = transform.localEulerAngles;
        }

        private void OnEnable()
        {
            // Resetting first means each enable rotates from the same starting angles.
            transform.localEulerAngles = _originalEulerAngles;
            if (onStartEvent != null) onStartEvent.Invoke();
            // Example: a ping-pong with loop 2 goes out to `to` and back, so it ends at the
            // original angles.
            _tween = Go.to(transform, duration, new GoTweenConfig()
                    .localEulerAngles(to)
                    .setIterations(loop, loopType)
                    .setEaseType(easeType)
                    .setDelay(delay)
                    .onComplete(onComplete =>
                    {
                        // Sets the exact end angles on completion in case the tween ended slightly
                        // short: an even ping-pong count ends back at the original rotation.
                        transform.localEulerAngles = loopType == GoLoopType.PingPong && loop % 2 == 0 ? _originalEulerAngles : to;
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
            // A loop of -1 keeps the component so the endless rotation restarts on re-enable.
            if (loop == -1) return;
            Destroy(this);
        }
    }
}
