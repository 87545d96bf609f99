/*
 * Drives the visuals of the power-up container enemy. It hides the number, steps through
 * background textures as the value falls, and grows the parent enemy from initScale toward
 * kMaxScale as the value nears zero. Start reads the EnemyValue on the parent, so originalValue
 * must already be set. The parent also gets one of the listed starting rotations at random.
 */
using UnityEngine;

namespace DorraVex
{
    public class PowerUpContainer : MonoBehaviour
    {
        [SerializeField] private Renderer backgroundRenderer;
        [SerializeField] private Texture2D[] backgroundTextures;

        [SerializeField] private float initScale = 1f;
        [SerializeField] int backgroundMaterialIndex = 2;
        [SerializeField] private Vector3[] originalEulerAngles = new Vector3[]
        {
            new Vector3(0, 0, 0),
            new Vector3(0, 180, 0)
        };

        private Material _backgroundMaterial;
        private int _backgroundIndex;
        private const float kMaxScale = 3f;

        private EnemyValue _enemyValue;
        private long _originalValue;
        private long _nextChangeBackgroundValue;

        private Vector3 _bumpScale;

        void Start()
        {
            _backgroundMaterial = backgroundRenderer.materials[backgroundMaterialIndex];
            _backgroundIndex = 0;
            _backgroundMaterial.mainTexture = backgroundTextures[_backgroundIndex];

            _enemyValue = GetComponentInParent<EnemyValue>();
            _originalValue = _enemyValue.originalValue;

            _enemyValue.onValueChanged += OnValueChanged;
            _enemyValue.HideValue();

            PrepareNextChange();

            // Set original rotate angle
            Vector3 angle = originalEulerAngles[Random.Range(0, originalEulerAngles.Length)];
            // Rotation and scale are applied to the parent enemy, not to this child object.
            transform.parent.localEulerAngles = angle;

            _bumpScale = new Vector3(initScale, initScale, initScale);
            transform.parent.localScale = _bumpScale;
        }

        private void OnDestroy()
        {
            _enemyValue.onValueChanged -= OnValueChanged;
        }

        void PrepareNextChange()
        {
            // Integer division happens first. With an original value of 100 and 4 textures, the
            // thresholds for index 0, 1 and 2 are 75, 50 and 25.
            _nextChangeBackgroundValue = _originalValue / backgroundTextures.Length * (backgroundTextures.Length - _backgroundIndex - 1);
            if (_nextChangeBackgroundValue < 0)
            {
                _nextChangeBackgroundValue = 0;
            }
        }

        void OnValueChanged(long value)
        {
            // One hit may pass several thresholds; each is stepped through up to the last texture.
            while (value <= _nextChangeBackgroundValue && _backgroundIndex + 1 < backgroundTextures.Length)
            {
                int newIdx = _backgroundIndex + 1;
                _backgroundMaterial.mainTexture = backgroundTextures[newIdx];
                _backgroundIndex = newIdx;
                PrepareNextChange();
            }

            // A full value keeps initScale and zero reaches kMaxScale; half of the original value
            // gives Lerp(3, 1, 0.5) = 2 with the default initScale.
            var val = (float)value / (float)_originalValue;
            var scale = Mathf.Lerp(kMaxScale, initScale, val);
            _bumpScale.x = scale;
            _bumpScale.y = scale;
            _bumpScale.z = scale;
            transform.parent.localScale = _bumpScale;
        }

        public void RefreshBumpScale()
        {
            // Reapplies the last scale computed in Start or OnValueChanged to the parent.
            transform.parent.localScale = _bumpScale;
        }
    }
}
