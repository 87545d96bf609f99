/*
 * Shows the upgrade panel and moves the main camera between its normal view and its upgrade view.
 * A four-value state guards the calls. In is accepted only in OutEnd and Out only in InEnd, so any
 * call made while a transition is running is ignored. Going in, the camera moves, the start-game
 * tip fades out, this group fades in and the panel slides to its original position, and that slide
 * sets InEnd. Going out, it reverses the camera and fades, then sets OutEnd when the slide
 * finishes. It deactivates itself and fades the tip back in.
 */
using UnityEngine;

namespace DorraVex
{
    public class UpgradeAnimationController : BaseAnimationController
    {
        [SerializeField] private RectTransform _animationPanel;
        [SerializeField] private Vector2 _animationPanelOriginalPosition;
        [SerializeField] private Vector2 _animationPanelEndedPosition;
        [SerializeField] private float _fadeDuration = 0.2f;
        [SerializeField] private GameObject _startGameTip;

        /// <summary>
        /// World positions for the camera; only the z value of -10 is shared between the two
        /// defaults.
        /// </summary>
        [SerializeField] private Vector3 _cameraOriginalPosition = new Vector3(0f, 2.5f, -10f);
        [SerializeField] private Vector3 _cameraUpgradePosition = new Vector3(0f, 0.35f, -10f);
        [SerializeField] private float _cameraAnimationDuration = 0.4f;
        [SerializeField] private GoEaseType _cameraAnimationEaseType = GoEaseType.CubicInOut;

        /// <summary>
        /// Starts at OutEnd, so the first In is accepted.
        /// </summary>
        private State_E _state = State_E.OutEnd;
        /// <summary>
        /// Holds only the camera tween started by In.
        /// </summary>
        private GoTween _tween;

        public override void In()
        {
            // Rejects In while the panel is showing or moving, for example a second In before the
            // slide ends.
            if (_state != State_E.OutEnd) return;

            _state = State_E.InStart;
            base.In();
        }

        public override void Out(GameObject nextPanel)
        {
            // Rejects Out unless the in animation has completed, including when the panel was
            // never shown.
            if (_state != State_E.InEnd) return;

            _state = State_E.OutStart;
            base.Out(nextPanel);
        }

        protected override void OnInStart()
        {
            // Jumps any camera tween from an earlier In to its end before starting the new one.
            if (_tween != null) _tween.complete();

            _tween = Go.to(Camera.main.transform, _cameraAnimationDuration, new GoTweenConfig().position(_cameraUpgradePosition, false).setEaseType(_cameraAnimationEaseType));
            Go.to(_startGameTip.GetComponent<CanvasGroup>(), _fadeDuration, new GoTweenConfig().floatProp("alpha", 0f, false));
            Go.to(GetComponent<CanvasGroup>(), _fadeDuration, new GoTweenConfig().floatProp("alpha", 1f, false));
            _animationPanel.anchoredPosition = _animationPanelEndedPosition;
            Go.to(_animationPanel, _duration, new GoTweenConfig().anchoredPosition(_animationPanelOriginalPosition, false).setEaseType(_easeType).onComplete((onComplete) =>
            {
                // Only now does Out become allowed; the fades and the camera move run on their own
                // durations.
                _state = State_E.InEnd;
            }));
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            Go.to(Camera.main.transform, _cameraAnimationDuration, new GoTweenConfig().position(_cameraOriginalPosition, false).setEaseType(_cameraAnimationEaseType));
            Go.to(GetComponent<CanvasGroup>(), _fadeDuration, new GoTweenConfig().floatProp("alpha", 0f, false));
            Go.to(_animationPanel, _duration, new GoTweenConfig().anchoredPosition(_animationPanelEndedPosition, false).setEaseType(_easeType).onComplete((onComplete) =>
            {
                _state = State_E.OutEnd;
                // Deactivating here means the next In must reactivate the GameObject before the
                // CanvasGroup tweens can show anything.
                gameObject.SetActive(false);

                Go.to(_startGameTip.GetComponent<CanvasGroup>(), _fadeDuration, new GoTweenConfig().floatProp("alpha", 1f, false));
            }));
        }

        private enum State_E
        {
            InStart,
            InEnd,
            OutStart,
            OutEnd,
        }
    }
}
