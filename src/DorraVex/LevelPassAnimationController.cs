/*
 * Shows the level-passed screen, then moves on to the game-over panel by itself after a fixed
 * wait. OnInStart enables the component and sets a deadline _waitTime seconds ahead. It then drops
 * the score panel in from its end position to its original position. Update checks the deadline
 * every frame and, once the deadline passes, disables itself and calls Out with the game-over
 * panel. On the way out, the score panel slides back to its end position alongside the base
 * class's out step.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class LevelPassAnimationController : CanvasGroupAnimationController
    {
        [SerializeField] private RectTransform _scorePanel;
        [SerializeField] private Vector2 _scorePanelEndPosition;
        [SerializeField] private GameObject _gameOverPanel;
        [SerializeField] private float _waitTime = 3f;
        [SerializeField] private UnityEvent _onInFinished; 

        /// <summary>
        /// An absolute Time.time deadline; for example, In at time 10 with _waitTime 3 triggers Out
        /// on the first frame after 13.
        /// </summary>
        private float _timer;
        private Vector2 _scorePanelOriginalPosition;

        protected override void Awake()
        {
            base.Awake();
            _scorePanelOriginalPosition = _scorePanel.anchoredPosition;
        }

        protected override void OnInStart()
        {
            // Update runs only while the component is enabled, so enabling it here starts the
            // countdown.
            enabled = true;
            _timer = Time.time + _waitTime;
            
            base.OnInStart();
            _scorePanel.anchoredPosition = _scorePanelEndPosition;

            Go.to(_scorePanel, _duration, new GoTweenConfig().anchoredPosition(_scorePanelOriginalPosition, false).setEaseType(_easeType).onComplete((onComplete) =>
            {
                // Raised when the score panel has settled, not when the wait ends.
                _onInFinished.Invoke();
            }));
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            base.OnOutStart(nextPanel);

            Go.to(_scorePanel, _duration, new GoTweenConfig().anchoredPosition(_scorePanelEndPosition, false).setEaseType(_easeType));
        }

        private void Update()
        {
            if (_timer < Time.time)
            {
                // Disabling before calling Out stops Update, so Out is called only once per
                // showing.
                enabled = false;
                Out(_gameOverPanel);
            }
        }
    }
}
