/*
 * Moves the player horizontally toward the touched point and turns it to face that side while the
 * screen is touched. Movement is clamped to ±_xRange, capped at _speed units per second, and
 * ignored inside a small dead zone. The dead zone is derived from the screen width in Start. Setup
 * gives the align point whose x is compared with the touch.
 */
using UnityEngine;

namespace DorraVex
{
    public class PlayerMovement : MonoBehaviour
    {
        [SerializeField]
        private float _xRange = 4f;

        [SerializeField]
        private float _tolerance = 2f;

        [SerializeField]
        private float _speed = 10f;

        [SerializeField]
        private float _rotateSmooth = 0.2f;

        [SerializeField]
        private Vector3 _startPosition = new Vector3(0, -0.15f, 0f);

        [SerializeField]
        private Transform _alignPoint;

        /// <summary>
        /// Taken from this object in Start, so it is null before Start runs.
        /// </summary>
        private ScreenTouchHandler _screenTouchHandler;
        private bool _shouldFaceToRight = true;
        /// <summary>
        /// Dead zone in world units, computed in Start.
        /// </summary>
        private float _positionTolerance;
        private Quaternion _faceToLeft;
        private Quaternion _faceToRight;

        public void Reset()
        {
            // Uses _faceToRight, so it is only correct once Start has set up the two facing
            // rotations.
            transform.position = _startPosition;
            transform.rotation = _faceToRight;
            _shouldFaceToRight = true;
        }

        public void Setup(Transform alignPoint)
        {
            _alignPoint = alignPoint;
        }

        void Start()
        {
            _screenTouchHandler = GetComponent<ScreenTouchHandler>();

            // Treats 2 * _xRange world units as the screen width and then scales by _tolerance
            // pixels, e.g. 8 / 1080 * 2 ≈ 0.015 units.
            _positionTolerance = _xRange * 2f / Screen.width * _tolerance;
            _faceToLeft = Quaternion.Euler(0, 179.9f, 0);
            _faceToRight = Quaternion.identity;

            // Called after the rotations are built, because Reset applies _faceToRight.
            Reset();
        }

        void Update()
        {
            if (_screenTouchHandler.isScreenTouched)
            {
                float touchX = _screenTouchHandler.GetWorldPosition().x;
                MovePlayer(touchX);
                RotatePlayer(touchX);
            }
        }

        private void MovePlayer(float targetX)
        {
            Vector3 point = _alignPoint.position;
            // Distance is measured from the align point, which may sit off the object's origin,
            // and is then applied to the object's own position.
            float diff = targetX - point.x;
            if (Mathf.Abs(diff) > _positionTolerance)
            {
                Vector3 currentPosition = transform.position;
                float speed = _speed * Time.deltaTime;
                Vector3 targetPosition = currentPosition;

                targetPosition.x += diff;
                // e.g. at x 3.5 with diff +2, the target 5.5 is clamped to 4 when _xRange is 4.
                targetPosition.x = Mathf.Clamp(targetPosition.x, -_xRange, _xRange);

                // Moves at most _speed * deltaTime per frame, e.g. 10 * 0.016 = 0.16 units.
                transform.position = Vector3.MoveTowards(currentPosition, targetPosition, speed);
            }
        }

        private void RotatePlayer(float touchX)
        {
            Vector3 point = transform.position;
            // Inside the dead zone the last facing is kept, so small moves do not flip the
            // character.
            if (Mathf.Abs(point.x - touchX) > _positionTolerance)
            {
                if (touchX < point.x)
                {
                    _shouldFaceToRight = false;
                }
                else
                {
                    _shouldFaceToRight = true;
                }
            }

            // Each frame covers _rotateSmooth of the remaining angle, 20% by default.
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                _shouldFaceToRight ? _faceToRight : _faceToLeft,
                _rotateSmooth);
        }
    }
}
