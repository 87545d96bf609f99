/*
 * Animates the store screen: the back button and title slide, the content panel's top edge moves
 * through offsetMax, and the background fades between transparent white and opaque white. Awake
 * records the layout values and builds the transparent begin colour. In snaps every element to its
 * end state and tweens back to the layout. The background and content move first, then after
 * _delay the gem bar, back button and title follow, and OnInFinish waits on the title. Out
 * reverses this and finishes on the delayed content tween.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class StoreAnimationController : BaseAnimationController
    {
        [SerializeField] private RectTransform _backBtn;
        [SerializeField] private Vector2 _backBtnEndPosition;
        [SerializeField] private RectTransform _storeTitle;
        [SerializeField] private Vector2 _storeTitleEndPosition;
        [SerializeField] private RectTransform _content;
        /// <summary>
        /// Applied to the content's offsetMax, so it moves the panel's upper-right corner and not
        /// its position.
        /// </summary>
        [SerializeField] private Vector2 _contentEndOffsetMax;

        [SerializeField] private Image _background;

        private Vector2 _backBtnOriginalPosition;
        private Vector2 _storeTitleOriginalPosition;

        private Vector2 _contentOriginalOffsetMax;
        private Color _beginColor;

        protected override void Awake()
        {
            _backBtnOriginalPosition = _backBtn.anchoredPosition;
            _storeTitleOriginalPosition = _storeTitle.anchoredPosition;
            _contentOriginalOffsetMax = _content.offsetMax;

            // Opaque white with alpha 0; the background fades between this colour and Color.white.
            _beginColor = Color.white;
            _beginColor .a= 0f;
        }

        protected override void OnInStart()
        {
            _backBtn.anchoredPosition = _backBtnEndPosition;
            _storeTitle.anchoredPosition = _storeTitleEndPosition;
            _content.offsetMax = _contentEndOffsetMax;
            _background.color = _beginColor;

            // The background tween sets no ease type, unlike the other tweens in this class.
            Go.to(_background, _duration, new GoTweenConfig().colorProp("color", Color.white, false));
            Go.to(_content, _duration, new GoTweenConfig().offsetMax(_contentOriginalOffsetMax, false).setEaseType(_easeType));
            GemBar.instance.In(_delay);
            Go.to(_backBtn, _duration, new GoTweenConfig().anchoredPosition(_backBtnOriginalPosition, false).setEaseType(_easeType).setDelay(_delay));
            Go.to(_storeTitle, _duration, new GoTweenConfig().anchoredPosition(_storeTitleOriginalPosition, false).setEaseType(_easeType).setDelay(_delay).onComplete((onComplete) =>
            {
                OnInFinish();
            }));
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            GemBar.instance.Out(0f);
            Go.to(_background, _duration, new GoTweenConfig().colorProp("color", _beginColor, false));
            Go.to(_backBtn, _duration, new GoTweenConfig().anchoredPosition(_backBtnEndPosition, false).setEaseType(_easeType));
            Go.to(_storeTitle, _duration, new GoTweenConfig().anchoredPosition(_storeTitleEndPosition, false).setEaseType(_easeType));
            // Content leaves last, after _delay, so the out transition lasts _delay + _duration.
            Go.to(_content, _duration, new GoTweenConfig().offsetMax(_contentEndOffsetMax, false).setEaseType(_easeType).setDelay(_delay).onComplete((onComplete) =>
            {
                OnOutFinish(nextPanel);
            }));
        }
    }
}
