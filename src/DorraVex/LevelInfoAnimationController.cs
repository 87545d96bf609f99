/*
 * Slides the in-level pause button and progress bar between their layout positions and offscreen
 * positions. Awake records the layout positions. On the way in, both widgets snap to their ended
 * positions and slide back to the recorded ones. The progress bar moves first, the pause button
 * follows after _delay, and OnInFinish fires when the pause button lands. On the way out the order
 * is reversed, the gem bar is hidden, and OnOutFinish fires when the progress bar is gone.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class LevelInfoAnimationController : BaseAnimationController
    {
        [SerializeField] private RectTransform _pauseBtn;
        /// <summary>
        /// The "ended" positions are the hidden positions; the positions recorded in Awake are
        /// where the widgets rest while shown.
        /// </summary>
        [SerializeField] private Vector2 _pauseBtnEndedPosition;
        [SerializeField] private RectTransform _progress;
        [SerializeField] private Vector2 _progressEndedPosition;

        private Vector2 _pauseBtnOriginalPosition;
        private Vector2 _progressOriginalPosition;

        protected override void Awake()
        {
            _pauseBtnOriginalPosition = _pauseBtn.anchoredPosition;
            _progressOriginalPosition = _progress.anchoredPosition;
        }

        protected override void OnInStart()
        {
            _pauseBtn.anchoredPosition = _pauseBtnEndedPosition;
            _progress.anchoredPosition = _progressEndedPosition;

            Go.to(_progress, _duration, new GoTweenConfig().anchoredPosition(_progressOriginalPosition, false).setEaseType(_easeType));
            // The in animation lasts _delay + _duration, because completion hangs on this delayed
            // tween.
            Go.to(_pauseBtn, _duration, new GoTweenConfig().anchoredPosition(_pauseBtnOriginalPosition, false).setEaseType(_easeType).setDelay(_delay).onComplete((onComplete) =>
            {
                OnInFinish();
            }));
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            // The gem bar is hidden with no delay, at the same moment the pause button starts
            // leaving.
            GemBar.instance.Out(0f);
            Go.to(_pauseBtn, _duration, new GoTweenConfig().anchoredPosition(_pauseBtnEndedPosition, false).setEaseType(_easeType));
            Go.to(_progress, _duration, new GoTweenConfig().anchoredPosition(_progressEndedPosition, false).setEaseType(_easeType).setDelay(_delay).onComplete((onComplete) =>
            {
                OnOutFinish(nextPanel);
            }));
        }
    }
}
