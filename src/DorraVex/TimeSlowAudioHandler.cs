/*
 * Plays a sequence of clips at intervals that shrink over a given duration. Start must be called
 * first: it creates a GameObject with an AudioSource and schedules the first clip after _delay.
 * Tick must run each frame; it plays the next clip in round-robin order when due and lerps the
 * interval from _maxInterval toward _minInterval as run time approaches duration. Stop destroys
 * the created object.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    [Serializable]
    public class TimeSlowAudioHandler
    {
        [SerializeField] private AudioClip[] _audioClip;
        [SerializeField] private float _minInterval = 0.2f;
        [SerializeField] private float _maxInterval = 0.4f;
        [SerializeField] private float _delay = 0.2f;
        
        private GameObject _gameObject;
        private AudioSource _audioSource;
        private float _timer;
        private int _index;
        private float _runTime;
        private float _interval;
        private float _duration;
        
        public void Start(float duration)
        {
            _gameObject = new GameObject("TimeSlowAudioHandler");
            _audioSource = _gameObject.AddComponent<AudioSource>();
            _duration = duration;
            _timer = Time.time + _delay;
            _index = 0;
            _runTime = 0;
        }

        public void Tick()
        {
            if (_timer <= Time.time)
            {
                playAudio();
            }
            
            _runTime += Time.deltaTime;
            // Lerp clamps its factor, so with duration 2 the interval is 0.3 at 1 s and stays 0.2
            // after 2 s.
            _interval = Mathf.Lerp(_maxInterval, _minInterval, _runTime / _duration);
        }

        private void playAudio()
        {
            _audioSource.PlayOneShot(_audioClip[_index]);
            // The next play is timed from now using the interval computed in the previous Tick.
            _timer = Time.time + _interval;
            _index++;
            if (_index >= _audioClip.Length)
            {
                _index = 0;
            }
        }

        public void Stop()
        {
            _audioSource.Stop();
            UnityEngine.Object.Destroy(_gameObject);
        }
    }
}
