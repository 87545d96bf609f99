/*
 * Moves its object in a straight line at constant speed, from where it stood when SetTarget ran to
 * where the target stood at that moment, and then removes itself. Any later motion of the target
 * is ignored.
 */
using UnityEngine;

namespace DorraVex
{
    public class AttractByBlackHole : MonoBehaviour
    {
        private float _speed = 2 / 10f;

        Transform _target;
        float _duration;
        Vector2 _startPosition;
        Vector2 _endPosition;

        float _runTime;

        /// <summary>
        /// Must run before the first Update. At speed 0.2, a distance of 1 gives a 5-second move.
        /// </summary>
        public void SetTarget(Transform target)
        {
            _target = target;
            _startPosition = transform.position;
            _endPosition = _target.position;
            float distance = Vector2.Distance(_startPosition, _endPosition);
            _duration = distance / _speed; 
        }

        void Update()
        {
            _runTime += Time.deltaTime;
            float ratio = _runTime / _duration;
            // Destroy only takes effect after this frame, so the update below still runs once.
            // Vector2.Lerp clamps the ratio, which leaves the object exactly on the end point with
            // its z unchanged.
            if(ratio > 1)
            {
                Destroy(this);
            }

            var postion = transform.position;
            var p = Vector2.Lerp(_startPosition, _endPosition, ratio);
            postion.x = p.x;
            postion.y = p.y;

            transform.position = postion;
        }
    }
}
