/*
 * Wiggles a RectTransform around its z axis in bursts. Each StartRotate flips the sign of
 * _maxAngle and tweens to that angle, so swings alternate between -5° and +5°. After _maxCount
 * swings, it tweens back to the original angle, then waits _delay before the next burst, or
 * disables itself when _loop is off. Enabling and disabling destroy any running tweens and restore
 * the original angle.
 */
using UnityEngine;

namespace DorraVex
{
    public class PingPongRotateRectTransformAnimation : MonoBehaviour
    {
        [SerializeField] private RectTransform _rectTrans;
        [SerializeField] private float _duration = 0.1f;
        [SerializeField] private float _delay = 5f;
        [SerializeField] private float _maxAngle = 5f;
        [SerializeField] private int _maxCount = 10;
        [SerializeField] private bool _loop = true;


        private Vector3 _originalAngle;
        private int _count;
        private float _currentDelay;
        private GoTween _tween1;
        private GoTween _tween2;

        private void Start()
        {
            _originalAngle = _rectTrans.localEulerAngles;
        }

        private void OnEnable()
        {
            // Old tweens are destroyed before restarting so their completion handlers cannot start
            // a second chain.
            DestroyTweens();
            _rectTrans.localEulerAngles = _originalAngle;
            // A zero delay makes the first burst start immediately on enable.
            _currentDelay = 0;
            _count = 0;
            StartRotate();
        }

        private void OnDisable()
        {
            _rectTrans.localEulerAngles = _originalAngle;
            DestroyTweens();
        }

        private void DestroyTweens()
        {
            if (_tween1 != null) _tween1.destroy();
            if (_tween2 != null) _tween2.destroy();
        }

        private void StartRotate()
        {
            // The sign flip persists in the field, so the next call swings the other way; with the
            // default of 5, the first swing goes to -5.
            _maxAngle *= -1;

            _tween1 = Go.to(_rectTrans, _duration, new GoTweenConfig()
                .localRotation(new Vector3(0, 0, _maxAngle))
                .setDelay(_currentDelay)
                .onComplete(complete1 =>
                {
                    _count++;
                    // With _maxCount 10, swings 1 to 9 chain directly; the 10th makes _count 10
                    // and moves on to the return tween.
                    if (_count < _maxCount)
                    {
                        _currentDelay = 0f;
                        StartRotate();
                    }
                    else
                    {
                        _tween2 = Go.to(_rectTrans, _duration, new GoTweenConfig()
                            .localRotation(_originalAngle)
                            .onComplete(complete2 =>
                            {
                                _count = 0;
                                // From here on, each burst after the first waits _delay seconds
                                // before its first swing.
                                _currentDelay = _delay;
                                if (_loop)
                                {
                                    StartRotate();
                                }
                                else
                                {
                                    enabled = false;
                                }
                            }));
                    }
                }));
        }
    }
}
