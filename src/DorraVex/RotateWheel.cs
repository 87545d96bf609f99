/*
 * Turns a wheel about its local x axis in proportion to how far it moved since the last frame, so
 * it appears to roll as it is carried.
 */
using UnityEngine;

namespace DorraVex
{
    public class RotateWheel : MonoBehaviour
    {
        [SerializeField] private float angleSpeed = 360;

        Vector3 _rotateAngle = Vector3.zero;
        Vector3 _lastPosition;
        Transform _parent;

        void Awake()
        {
            _lastPosition = transform.position;
            _parent = transform.parent;
        }

        void Update()
        {
            float distance = Vector3.Distance(transform.position, _lastPosition);
            if(distance > 0)
            {

                // The direction is 1 for rightward motion and -1 for leftward motion. Both are
                // inverted when the parent's right axis points toward positive z.
                int direction = 1;
                if(_parent.right.z > 0)
                {
                    direction = -1;
                }

                if (transform.position.x < _lastPosition.x)
                {
                    direction = -1;
                     if(_parent.right.z > 0)
                    {
                        direction = 1;
                    }
                }               

                // The full 3D distance is used, so vertical movement also turns the wheel. For
                // example, 0.5 units at 360 degrees per unit turns it 180 degrees.
                _rotateAngle.x = distance * angleSpeed;
                transform.Rotate(direction * _rotateAngle);
                _lastPosition = transform.position;
            }
        }
    }
}
