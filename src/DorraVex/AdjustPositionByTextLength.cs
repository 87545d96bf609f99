/*
 * Keeps a label's target, and an optional background, aligned as the label text changes by
 * shifting them horizontally by the width the new text gains or loses. UpdateText measures the
 * current and new strings with the reference Text's font, size and style, moves both elements by
 * the difference, and then writes the new text. The stored text is then the baseline for the next
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class AdjustPositionByTextLength : MonoBehaviour
    {
        [SerializeField] private RectTransform _target;
        [SerializeField] private Text _referenceSource;
        [SerializeField] private RectTransform _background;

        private Vector2 _backgroundPosition;
        private Vector2 _targetPosition;


        private void Awake()
        {
            // Positions are cached once here and then adjusted cumulatively, so Awake must run
            // before the first UpdateText.
            if (_background != null)
            {
                _backgroundPosition = _background.anchoredPosition;
            }

            _targetPosition = _target.anchoredPosition;
        }

        public void UpdateText(string text)
        {
            var referenceTotalLength = _referenceSource.text.CalculateTextLength(_referenceSource.font,
                _referenceSource.fontSize, _referenceSource.fontStyle);
            var messageTotalLength = text.CalculateTextLength(_referenceSource.font, _referenceSource.fontSize,
                _referenceSource.fontStyle);

            if (referenceTotalLength != messageTotalLength)
            {
                UpdateWidth(messageTotalLength - referenceTotalLength);
            }

            _referenceSource.text = text;
        }

        private void UpdateWidth(int diffLength)
        {
            if (_background != null)
            {
                // Example: the old text is 100 px wide and the new one 130 px, so diff is 30 and x
                // goes from 50 to 20; shorter text moves it right.
                _backgroundPosition.x -= diffLength;
                _background.anchoredPosition = _backgroundPosition;
            }

            _targetPosition.x -= diffLength;
            _target.anchoredPosition = _targetPosition;
        }
    }
}
