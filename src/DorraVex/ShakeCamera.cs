/*
 * Shakes the camera's position with Go tweens, one shake at a time. Starting a shake completes any
 * running one, and a ground-hit shake smaller than the one playing is ignored. _shakeTween is set
 * while a shake runs and cleared by Stop or by the tween's completion callback.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    [RequireComponent(typeof(Camera))]
    public class ShakeCamera : UnitySingleton<ShakeCamera>
    {
        [Serializable]
        public class ShakeConfiguration
        {
            public Vector3 shakeMagnitude;
            public float shakeDuration;
        }

        public ShakeConfiguration explosionShake;
        public ShakeConfiguration[] groundHitShakes;

        Transform _camera;

        GoTween _shakeTween;
        int _shakingSize;

        void Start()
        {
            _camera = transform;
        }

        public void PlayExplosionShake()
        {
            Play(explosionShake.shakeMagnitude, explosionShake.shakeDuration);
        }

        public void PlayGroundHitShake(int hitSize)
        {
            // Only a hit at least as large as the running one replaces it: size 1 is skipped
            // during size 2, while another size 2 restarts it. hitSize is also the index into
            // groundHitShakes.
            if(IsPlaying() && hitSize < _shakingSize)
            {
                return;
            }

            var shakeConfig = groundHitShakes[hitSize];
            Play(shakeConfig.shakeMagnitude, shakeConfig.shakeDuration);
            _shakingSize = hitSize;
        }

        public void Play(Vector3 shakeMagnitude, float duration)
        {
            // A shake already running is finished first, which puts the camera back, so the new
            // one starts from the rest position and only it moves the camera.
            Stop();
            _shakeTween = Go.to(_camera, duration, new GoTweenConfig()
                .shake(shakeMagnitude, GoShakeType.Position, 1, false)
                .onComplete(onComplete =>
                {
                    ResetShake();
                }));
        }

        public void Stop()
        {
            if (_shakeTween == null)
            {
                return;
            }

            _shakeTween.complete();
            _shakeTween = null;
        }

        public bool IsPlaying()
        {
            return _shakeTween != null;
        }

        private void ResetShake()
        {
            _shakeTween = null;
        }
    }
}
