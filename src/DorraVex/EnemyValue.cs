/*
 * Holds an enemy's hit points, applies damage, and shows the number with a short colour flash.
 * originalValue must be set before Start, which copies it into the current value; EnemyManager
 * sets it right after Instantiate. OnHit lowers the value, adds the real loss to the session
 * score, and raises onValueChanged. When the value reaches zero it raises the static
 * onValueHitZero, which EnemyManager handles as a kill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class EnemyValue : MonoBehaviour
    {
        public long originalValue;

        // Event Handler
        public static event Action<GameObject> onValueHitZero;
        public event Action<long> onValueChanged;

        [SerializeField] private GameObject _canvas;
        [SerializeField] private Text _valueText;
        [SerializeField] private RectTransform _blackValueBgTrans;
        [SerializeField] private RectTransform _whileValueBgTrans;
        [SerializeField] private float _margin = 50f;
        [SerializeField] private Color _color1;
        [SerializeField] private Color _color2;

        private long _value;
        private float _progress;
        private bool _hited;

        public long currentValue
        {
            get
            {
                return _value;
            }
        }

        public long valueLoss
        {
            get
            {
                return originalValue - _value;
            }
        }

        public void OnHit(int firePower)
        {
            // We must check this condition.
            // There are many bullets hit the enemy at the same time but the
            // customer will not see. We should not counter this behavior.
            if (_value <= 0)
            {
                return;
            }

            _hited = true;

            long origin = _value;

            _value -= firePower;
            _value = _value < 0 ? 0 : _value;

            // The loss is measured after clamping, so a hit of 5 on a value of 3 adds only 3 to
            // the score.
            long loss = origin - _value;
            SessionStats.instance.IncreaseScore(loss);

            if (onValueChanged != null)
            {
                onValueChanged(_value);
            }

            // Later hits return early once the value is 0, so the event fires once per enemy. The
            // handler's Destroy takes effect at frame end, so ShowValue below still runs.
            if (_value <= 0 && onValueHitZero != null)
            {
                onValueHitZero(this.gameObject);
            }

            ShowValue();
            StartValueEffect();
        }

        void Start()
        {
            _value = originalValue;
            ShowValue();
        }

        private void ShowValue()
        {
            if (_valueText == null)
            {
                return;
            }

            _valueText.text = _value.ToBriefNumber();
            
            // Both background bars take the text width plus the margin, so they grow and shrink
            // with the number.
            int textWidth = _valueText.text.CalculateTextLength(_valueText.font, _valueText.fontSize, _valueText.fontStyle);
            Vector2 scale = _blackValueBgTrans.sizeDelta;
            scale.x = textWidth + _margin;
            _blackValueBgTrans.sizeDelta = scale;
            _whileValueBgTrans.sizeDelta = scale;
        }

        public void HideValue()
        {
            if (_canvas == null)
            {
                return;
            }
            _canvas.SetActive(false);
        }

        private void StartValueEffect()
        {
            _progress = 0;
        }

        private void Update()
        {
            if (_valueText != null && _hited)
            {
                // _progress rises by 2 per second, so the flash lasts half a second. The doubled,
                // wrapped fraction sweeps the colour from _color1 to _color2 twice before
                // resetting to _color1.
                _progress += Time.deltaTime * 2;
                float progress = Mod(_progress * 2, 1);
                _valueText.color = Color.Lerp(_color1, _color2, progress);
                if (_progress >= 1)
                {
                    _hited = false;
                    _valueText.color = _color1;
                }
            }
        }

        public static float Mod(float input, float range)
        {
            // Unlike the C# % operator, negative inputs wrap into range, so Mod(-0.25, 1) is 0.75.
            var result = input % range;
            if (result >= 0)
            {
                return result;
            }
            else
            {
                return result + range;
            }
        }
    }
}
