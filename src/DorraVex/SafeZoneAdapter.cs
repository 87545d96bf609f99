/*
 * Moves a set of transforms vertically so their gap from a camera center point scales with the
 * screen's aspect ratio relative to the design size. Screens within 0.01 of the design ratio are
 * left alone. Adapt runs at Start when _adaptOnStart is set, and callers can run it again
 * themselves.
 */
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
            float ratio = (float)Screen.height / Screen.width;
            float defaultRatio = _defaultHeight / _defaultWidth;
            if (Mathf.Abs(ratio - defaultRatio) > 0.01f)
            {
                var center = _cameraCenter.position;
                for (int i = 0; i < _YAdaptTargets.Length; i++)
                {
                    var t = _YAdaptTargets[i];
                    var pos = t.position;
                    var scale = t.localScale;

                    // The gap is measured from each target's lower edge, taken as its y minus half
                    // its y scale. It is divided by the design ratio and multiplied by the actual
                    // one.
                    float distancePerRatio = (pos.y - center.y - scale.y * 0.5f) / defaultRatio;
                    // With a 9:16 design, a 1080x2400 screen turns a gap of 4 units into 4 / 1.778
                    // × 2.222 = 5 units; gaps below the center scale the same way.
                    float distance = distancePerRatio * ratio;

                    pos.y = center.y + distance + scale.y * 0.5f;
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
