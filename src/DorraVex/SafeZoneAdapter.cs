using UnityEngine;

namespace DorraVex
{
    public class SafeZoneAdapter : MonoBehaviour
    {
        [SerializeField] private bool _adaptOnStart = true;
        [SerializeField] private float _defaultWidth = 9;
        [SerializeField] private float _defaultHeight = 16;
        [SerializeField] private Transform _cameraCenter;

        [SerializeField] private Transform[] _YAdaptTargets;

        public void Adapt()
        {
            // Does nothing when the screen is within 0.01 of the default height-to-width ratio.
            float f = (float)Screen.height / Screen.width;
            float f0 = _defaultHeight / _defaultWidth;
            if (Mathf.Abs(f - f0) > 0.01f)
            {
                var center = _cameraCenter.position;
                for (int i = 0; i < _YAdaptTargets.Length; i++)
                {
                    var t = _YAdaptTargets[i];
                    var pos = t.position;
                    var scale = t.localScale;

                    // Scales each target's distance from the camera center by the change in aspect
                    // ratio. The distance is measured from its bottom edge, taking the height as
                    // scale.y, so the bottom edge keeps the same share of the screen height.
                    float a = (pos.y - center.y - scale.y * 0.5f) / f0;
                    float b = a * f;

                    pos.y = center.y + b + scale.y * 0.5f;
                    t.position = pos;
                }
            }
        }

        void Start()
        {
            if(_adaptOnStart)
            {
                Adapt();
            }
        }
    }
}
