/*
 * Plays a gem reward effect and credits the reward when the gems arrive. Play spawns count gems at
 * a fixed center, bursts them out to points spaced evenly on a circle, then flies each in a
 * straight line to the gem bar icon. When the last gem lands, it destroys the gems, adds value to
 * the saved gem balance, updates the bar, and calls onComplete after delay seconds. A zero value
 * skips the effect and calls onComplete at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class CollectGemAnimation : MonoBehaviour
    {
        [SerializeField] private GameObject _prefab = default;
        [SerializeField] private float _radius = 2;
        [SerializeField] private float _offset = 0.5f;
        [SerializeField] private float _duration1 = 0.4f;
        [SerializeField] private float _duration2 = 0.4f;
        [SerializeField] private GoEaseType _easeType = GoEaseType.BackInOut;
        [SerializeField] private float delay = 2f;

        private Vector3 _targetPosition;
        private Vector3 _centerPosition;


        private void Awake()
        {
            // The spawn center is captured once, so later moves of this object do not change where
            // gems appear.
            _centerPosition = transform.position;
        }

        public void Play(long value, System.Action onComplete, int count = 6)
        {
            if (value == 0)
            {
                onComplete?.Invoke();
                return;
            }

            var completed = 0;
            // Each run keeps its own gems and callback, so a run that ends first leaves a later
            // one alone.
            var gems = new List<GameObject>();
            // The icon position is treated as a screen point and given the center's z so all gems
            // move in one plane.
            _targetPosition = Camera.main.ScreenToWorldPoint(GemBar.instance.GetGemIcon().position);
            _targetPosition.z = _centerPosition.z;

            // With count 6 the step is 2π/6, placing gems at 0°, 60°, and so on up to 300° around
            // the center at _radius.
            var radianPerCount = Mathf.PI * 2  / count;
            var startRadian = 0f;

            for (var i = 0; i < count; i++)
            {
                // One random value is added to both x and y, nudging each gem diagonally by up to
                // ±_offset.
                var offset = Random.Range(-_offset, _offset);
                var newX = Mathf.Cos(startRadian) * _radius + _centerPosition.x + offset;
                var newY = Mathf.Sin(startRadian) * _radius + _centerPosition.y + offset;
                startRadian += radianPerCount;
                var gem = Instantiate(_prefab, _centerPosition, Quaternion.identity);
                gems.Add(gem);
                Go.to(gem.transform, _duration1, new GoTweenConfig()
                    .position(new Vector3(newX, newY, _centerPosition.z))
                    .setEaseType(_easeType)
                    .onComplete(onComplete1 =>
                    {
                        Go.to(gem.transform, _duration2, new GoTweenConfig()
                            .position(_targetPosition)
                            .setEaseType(GoEaseType.Linear)
                            .onComplete(onComplete2 =>
                            {
                                completed++;
                                // Only the gem that brings completed to count triggers the payout,
                                // so the balance is credited and saved once per run.
                                if (completed == count)
                                {
                                    ClearGems(gems);
                                    PlayData.instance.gemBalance += value;
                                    PlayData.instance.Save();
                                    GemBar.instance.CollectGem(value);
                                    // The callback is deferred by delay seconds through a
                                    // coroutine on this component.
                                    WaitToInvokeCallback(onComplete);
                                }
                            }));
                    }));
            }
        }

        private void ClearGems(List<GameObject> gems)
        {
            foreach (var obj in gems)
            {
                Destroy(obj);
            }

            gems.Clear();
        }

        private void WaitToInvokeCallback(System.Action onComplete)
        {
            StartCoroutine(WaitToCompleted(onComplete));
        }

        private IEnumerator WaitToCompleted(System.Action onComplete)
        {
            yield return new WaitForSeconds(delay);
            onComplete?.Invoke();
        }
    }
}
