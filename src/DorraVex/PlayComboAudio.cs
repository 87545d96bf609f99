/*
 * Plays a sound whose pitch rises with each call made within the combo interval of the previous
 * one. Once the interval passes with no new call, Update resets the combo, disables the component
 * and raises _onFinished.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class PlayComboAudio : MonoBehaviour
    {
        [SerializeField] AudioSource _audioSource;
        [SerializeField] float _comboInterval = 0.5f;
        [SerializeField] float _maxPitch = 2;
        [SerializeField] int _maxCombo = 3;
        [SerializeField] UnityEvent _onFinished;

        float _finishTimer;
        int _comboIndex;
        bool _playing;

        void OnEnable()
        {
            _comboIndex = 0;
        }

        public void Play()
        {
            _playing = true;
            // Re-enables the component so Update runs again and watches the timer.
            enabled = true;

            _finishTimer = Time.time + _comboInterval;
            // The pitch goes linearly from 1 at the first hit to _maxPitch at the _maxCombo-th
            // further hit. With the defaults, hits give 1, 1.33, 1.67 and 2, and later hits stay
            // clamped at 2.
            _audioSource.pitch = Mathf.Lerp(1, _maxPitch, _comboIndex / (float)_maxCombo);
            _comboIndex++;

            _audioSource.Play();
        }

        void Update()
        {
            if(!_playing)
            {
                enabled = false;
                return;
            }

            if(Time.time >= _finishTimer)
            {
                if (_onFinished != null)
                {
                    enabled = false;
                    _playing = false;
                    _comboIndex = 0;
                    _onFinished.Invoke();
                }
            }
        }
    }
}
