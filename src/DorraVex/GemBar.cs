/*
 * Shows the player's total gem balance as an animated counter and slides itself in and out of
 * view. Awake makes the first instance the shared one and destroys duplicates; Init records the
 * laid-out position, then parks the bar at _endedPosition until In is called. CollectGem raises
 * the shown number and starts a short bump, and Update both plays that bump and counts the shown
 * number down toward PlayData's gemBalance whenever it is higher.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class GemBar : MonoBehaviour
    {
        public static GemBar instance { get; private set; }

        [SerializeField]
        private Vector2 _endedPosition;
        [SerializeField]
        private float _animationDuration = 0.2f;
        [SerializeField]
        private float bumpDuration = 0.4f;
        [SerializeField]
        private AdjustPositionByTextLength _positionAdjuster;
        [SerializeField]
        private RectTransform _gemIcon;

        /// <summary>
        /// The number on screen; it can differ from PlayData.gemBalance while counting down or
        /// after CollectGem.
        /// </summary>
        private long _displayNumber;
        private RectTransform _rectTransform;
        private Vector2 _gemBarPosition;
        private bool _bumping = false;
        private float _bumpStartTime;

        /// <summary>
        /// A bump already running is not restarted; the new value still shows at once.
        /// </summary>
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

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
                _rectTransform = GetComponent<RectTransform>();
                Init();
            }
            else
            {
                // A duplicate destroys its whole GameObject, so only the first bar is kept and
                // addressed through instance.
                Destroy(gameObject);
            }
        }

        private void Init()
        {
            _gemBarPosition = _rectTransform.anchoredPosition;
            _displayNumber = PlayData.instance.gemBalance;
            _positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());

            // Starts at the hidden position; In moves it back to the position recorded above.
            _rectTransform.anchoredPosition = _endedPosition;
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        private void Update()
        {
            if (_bumping)
            {
                float progress = (Time.time - _bumpStartTime) / bumpDuration;
                // The scale follows half a sine wave: 1 at the start, 1.15 at progress 0.5, back
                // toward 1; once progress reaches 1 it snaps to exactly one.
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

            long gemBalance = PlayData.instance.gemBalance;
            // Counts only downward: a shown number below the balance is left as it is.
            if (_displayNumber > gemBalance)
            {
                if (_displayNumber > gemBalance + 100)
                {
                    // Large gaps close by 5% per frame, e.g. 1000 shown against a balance of 0
                    // drops to 950; a gap of 101 still removes 5.
                    _displayNumber -= (long)((_displayNumber - gemBalance) * 0.05f);
                }
                else if (_displayNumber > gemBalance + 5)
                {
                    // Gaps of 6 to 100 step by 5 and gaps of 1 to 5 by 1, so the count lands
                    // exactly on the balance without overshooting.
                    _displayNumber -= 5;
                }
                else
                {
                    _displayNumber -= 1;
                }
                _positionAdjuster.UpdateText(_displayNumber.ToBriefNumber());
            }
        }

        public RectTransform GetGemIcon()
        {
            return _gemIcon;
        }

        public void In(float delay = 0)
        {
            Go.to(_rectTransform, _animationDuration, new GoTweenConfig().anchoredPosition(_gemBarPosition).setEaseType(GoEaseType.ExpoOut).setDelay(delay));
        }

        public void Out(float delay = 0)
        {
            Go.to(_rectTransform, _animationDuration, new GoTweenConfig().anchoredPosition(_endedPosition).setEaseType(GoEaseType.ExpoOut).setDelay(delay));
        }
    }
}
