/*
 * Spins its object using an angular velocity picked at random per axis at Start. For the first
 * _rotateAcceleDuration1 seconds it turns at a quarter of that velocity. It then eases up to full
 * speed over _rotateAcceleDuration2 seconds and stays there. An external multiplier scales every
 * frame's rotation.
 */
using UnityEngine;

namespace DorraVex
{
    public class RotateTransform : MonoBehaviour
    {
        [SerializeField] private float minSpeed = -10;
        [SerializeField] private float maxSpeed = 10;

        Vector3 _angleMaxVelocity;
        Vector3 _startAngleVelocity;
        Vector3 _currrentAngleVelocity;

        [SerializeField] private float _rotateAcceleDuration1 = 1;
        [SerializeField] private float _rotateAcceleDuration2 = 2;

        float _runTime;

        private float _velocityMultipler = 1;

        void Start()
        {
            float x = Random.Range(minSpeed, maxSpeed);
            float y = Random.Range(minSpeed, maxSpeed);
            float z = Random.Range(minSpeed, maxSpeed);

            _angleMaxVelocity = new Vector3(x, y, z);
            // The start velocity is a quarter of the maximum, so (8, -4, 2) starts at (2, -1, 0.5)
            // degrees per second.
            _startAngleVelocity = _angleMaxVelocity / 4;
        }

        void Update()
        {
            _runTime += Time.deltaTime;
            if(_runTime < _rotateAcceleDuration1)
            {
                transform.Rotate(_startAngleVelocity * Time.deltaTime * GetVelocityMultipler());
            }
            else
            {
                // Vector3.Lerp clamps the ratio, so the velocity holds at its maximum once both
                // phases have passed. With durations of 1 and 2, at 2 s the speed is halfway from
                // start to max.
                float ratio = (_runTime - _rotateAcceleDuration1) / _rotateAcceleDuration2;
                _currrentAngleVelocity = Vector3.Lerp(_startAngleVelocity, _angleMaxVelocity, ratio);
                transform.Rotate(_currrentAngleVelocity * Time.deltaTime * GetVelocityMultipler());
            }
        }

        public float GetVelocityMultipler()
        {
            return _velocityMultipler;
        }

        /// <summary>
        /// Applied on every frame, so 0 freezes the rotation and a negative value reverses it,
        /// while the acceleration timing keeps running.
        /// </summary>
        public void SetVelocityMultipler(float multipler)
        {
            _velocityMultipler = multipler;
        }
    }
}
