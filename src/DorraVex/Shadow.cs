/*
 * Keeps a shadow object on a fixed ground line under this object's parent. The shadow shrinks to
 * nothing as the parent rises toward _disappearDistance above that line.
 */
using UnityEngine;

namespace DorraVex
{
    public class Shadow : MonoBehaviour
    {
        [SerializeField] private GameObject _shadow;
        [SerializeField] private float _groundPositionY;
        [SerializeField] private float _disappearDistance;

        Transform _parentTransform;

        Vector3 _shadowPosition;
        Vector3 _originalLocalScale;

        void Start()
        {
            _shadowPosition.y = _groundPositionY;

            _parentTransform = transform.parent;
            
            _originalLocalScale = transform.localScale;
        }

        void Update()
        {
            var parentPosition = _parentTransform.position;

            var distance = parentPosition.y - _groundPositionY;

            // Lerp clamps its ratio, so the shadow is half size at half the distance and zero
            // beyond it. Below the ground it stays at full size. The full size is this object's
            // starting scale, not the shadow's.
            _shadow.transform.localScale = Vector3.Lerp(_originalLocalScale, Vector3.zero, distance / _disappearDistance);

            _shadowPosition = parentPosition;
            _shadowPosition.y = _groundPositionY;
            _shadow.transform.position = _shadowPosition;
        }
    }
}
