/*
 * Counts the gems collected in the current level and shows that count with the same bump effect
 * GemBar uses. The first instance becomes the shared one and later duplicates destroy themselves.
 * LevelInfoController clears the count at each level start through ResetForNewLevel, and
 * GameOverController reads GetGemNumber to size the payout, so the value returned here is the
 * level's gem total, not the player's balance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class LevelGemBar : MonoBehaviour
    {

        public static LevelGemBar instance { get; private set; }

        [SerializeField]
        private AdjustPositionByTextLength _positionAdjuster;
        [SerializeField]
        private float bumpDuration = 0.4f;
        [SerializeField]
        private GameObject _gemIcon;

        private bool _bumping = false;
        private float _bumpStartTime;
        private RectTransform _rectTransform;
        /// <summary>
        /// Unlike GemBar there is no countdown: this value only grows through CollectGem and
        /// returns to zero on reset.
        /// </summary>
        private long _displayNumber;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                _rectTransform = GetComponent<RectTransform>();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public void ResetForNewLevel()
        {
            _displayNumber = 0;
            _positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());
        }

        public long GetGemNumber()
        {
            return _displayNumber;
        }

        public GameObject GetGemIcon()
        {
            return _gemIcon;
        }

        public void CollectGem(long gemValue)
        {
            _displayNumber += gemValue;
            // force updating balance

            if (!_bumping)
            {
                _bumping = true;
                _bumpStartTime = Time.time;
            }

            _positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());
        }

        private void Update()
        {
            if (_bumping)
            {
                float progress = (Time.time - _bumpStartTime) / bumpDuration;
                // Same half-sine bump as GemBar: peak scale 1.15 halfway, exactly 1 once finished.
                float scale = 1.0f + Mathf.Sin(progress * Mathf.PI) * 0.15f;
                if (progress >= 1.0f)
                {
                    _rectTransform.localScale = Vector3.one;
                    _bumping = false;
                }
                else
                {
                    _rectTransform.localScale = Vector3.one * scale;
                }
            }
        }
    }
}
