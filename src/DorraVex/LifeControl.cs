using System;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Counts life down from Reset, blinks through the last blinkingTime seconds, then calls the
    /// life-end handler once and stops.
    /// </summary>
    public class LifeControl : MonoBehaviour
    {
        public float life = 5f;
        public float blinkingTime = 2f;

        [SerializeField] private Blink _blink;

        private float _timeLeft;
        private Action<LifeControl> _onLifeEnd;

        public void SetOnLifeEndHandler(Action<LifeControl> handler)
        {
            _onLifeEnd = handler;
        }

        public void Reset()
        {
            _timeLeft = life;
            _blink.enabled = false;
            enabled = true;
        }

        private void Update()
        {
            _timeLeft -= Time.deltaTime;
            _blink.enabled = _timeLeft <= blinkingTime;
            if (_timeLeft <= 0)
            {
                _blink.enabled = false;
                enabled = false;
                _onLifeEnd(this);
            }
        }
    }
}
