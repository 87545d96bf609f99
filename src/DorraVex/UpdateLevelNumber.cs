/*
 * Sizes the level badge to the current level number each time it is enabled. The text's measured
 * width plus a 45-unit border on each side becomes the background width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class UpdateLevelNumber : MonoBehaviour
    {
        [SerializeField]
        private Text currentLevelText;
        [SerializeField]
        private Image lvBackground;
        [SerializeField]
        private Image progressLeftImage;
        
        private void OnEnable()
        {
            AdjustUIPositionByNumberLength();
        }

        private void AdjustUIPositionByNumberLength()
        {
            int currentLevel = PlayData.instance.currentLevel;
            currentLevelText.text = string.Format("{0}", currentLevel);
            float border = 45.0f;

            int length = StringExtensions.CalculateTextLength(currentLevelText.text,
                currentLevelText.font, currentLevelText.fontSize, currentLevelText.fontStyle);

            Vector2 sizeDelta = lvBackground.rectTransform.sizeDelta;
            Vector2 imageAnchorPosition = progressLeftImage.rectTransform.anchoredPosition;

            float width = length + border * 2;
            // The progress image moves by half the width change. For example, text 60 wide gives a
            // width of 150, which from a previous width of 130 shifts x by +10; a narrower number
            // gives a negative shift.
            float delta = (width - sizeDelta.x)/2.0f;
            imageAnchorPosition.x += delta;
            progressLeftImage.rectTransform.anchoredPosition = imageAnchorPosition;

            sizeDelta.x = width;
            lvBackground.rectTransform.sizeDelta = sizeDelta;
        }
    }
}
