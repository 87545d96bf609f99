/*
 * Animates the game-over screen as a chain of tweens, each starting when the previous one
 * finishes. Awake records the score panel's position and the level-score text's scale. Each time
 * the screen comes in, those values are restored and the child panels are hidden. The score panel
 * then slides in, the level score scales up, and the high-score panel and the normal collect
 * button fade in. Only when the level has collected gems do the double-collect and prize-progress
 * panels follow. Going out fades every group to 0 while the score panel slides back, and that
 * slide's completion alone calls OnOutFinish.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
    public class GameOverAnimationController : CanvasGroupAnimationController
    {
        [SerializeField] private RectTransform _scorePanel;
        [SerializeField] private Vector2 _scorePanelEndPosition;
        [SerializeField] private Text _levelScoreText;
        [SerializeField] private Vector3 _levelScoreEndLocalscale = Vector3.one;
        [SerializeField] private GameObject _highScorePanel;
        [SerializeField] private Button _normalCollectBtn;
        [SerializeField] private GameObject _doubleCollectAndPrizeStartPanel;
        [SerializeField] private GameObject _prizeProgressPanel;
        [SerializeField] private UnityEngine.Events.UnityEvent _scorePanelInFinishEvent;
        
        /// <summary>
        /// Captured once in Awake; they are the start values that every In restores, so the tweens
        /// replay from the same place.
        /// </summary>
        private Vector2 _scorePanelOriginalPoistion;
        private Vector3 _levelScoreOriginalLocalScale;

        protected override void Awake()
        {
            base.Awake();
            _scorePanelOriginalPoistion = _scorePanel.anchoredPosition;
            _levelScoreOriginalLocalScale = _levelScoreText.rectTransform.localScale;
        }

        protected override void OnInStart()
        {
            base.OnInStart();
            // Each child is hidden before the chain starts and switched on only when its own step
            // begins.
            _levelScoreText.gameObject.SetActive(false);
            _highScorePanel.SetActive(false);
            _normalCollectBtn.gameObject.SetActive(false);
            _doubleCollectAndPrizeStartPanel.SetActive(false);
            _prizeProgressPanel.SetActive(false);
            
            _scorePanel.anchoredPosition = _scorePanelOriginalPoistion;
            _levelScoreText.rectTransform.localScale = _levelScoreOriginalLocalScale;
            // Each step takes _duration. With gems, six steps run one after another, so the full
            // chain lasts 6 × _duration.
            Go.to(_scorePanel, _duration, new GoTweenConfig().anchoredPosition(_scorePanelEndPosition, false).setEaseType(_easeType).onComplete((onComplete) =>
                {
                    // Raised after the slide ends and before the score text appears.
                    _scorePanelInFinishEvent.Invoke();
                    _levelScoreText.gameObject.SetActive(true);
                    Go.to(_levelScoreText.rectTransform, _duration, new GoTweenConfig().scale(_levelScoreEndLocalscale, false).setEaseType(_easeType).onComplete((onComplete2) =>
                        {
                            _highScorePanel.SetActive(true);
                            // Fades from whatever alpha the group holds at this moment; OnOutStart
                            // leaves the groups at 0, ready for the next showing.
                            Go.to(_highScorePanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 1f, false).setEaseType(_easeType).onComplete((onComplete3) =>
                            {
                                _normalCollectBtn.gameObject.SetActive(true);
                                Go.to(_normalCollectBtn.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 1f, false).setEaseType(_easeType).onComplete((onComplete4) =>
                                {
                                    // When the gem count is 0, the chain ends after the collect
                                    // button and the last two panels stay inactive.
                                    if (LevelGemBar.instance.GetGemNumber() > 0L)
                                    {
                                        _doubleCollectAndPrizeStartPanel.SetActive(true);
                                        Go.to(_doubleCollectAndPrizeStartPanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 1f, false).setEaseType(_easeType).onComplete((onComplete5) =>
                                        {
                                            _prizeProgressPanel.SetActive(true);
                                            Go.to(_prizeProgressPanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 1f, false).setEaseType(_easeType).onComplete((onComplete6) =>
                                            {
                                            }));
                                        }));

                                    }
                                }));
                            }));
                        }));
                }));
        }

        /// <summary>
        /// All five tweens start together and share _duration. Only the score panel's slide back to
        /// its original position reports completion, so the fades end in the same frame as
        /// OnOutFinish.
        /// </summary>
        protected override void OnOutStart(GameObject nextPanel)
        {
            Go.to(_highScorePanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 0f, false).setEaseType(_easeType).onComplete((onComplete2) =>
                {
                }));
            Go.to(_normalCollectBtn.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 0f, false).setEaseType(_easeType).onComplete((onComplete3) =>
                {
                }));
            Go.to(_doubleCollectAndPrizeStartPanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 0f, false).setEaseType(_easeType).onComplete((onComplete4) =>
                {
                }));
            Go.to(_prizeProgressPanel.GetComponent<CanvasGroup>(), _duration, new GoTweenConfig().floatProp("alpha", 0f, false).setEaseType(_easeType).onComplete((onComplete5) =>
                {
                }));
            Go.to(_scorePanel, _duration, new GoTweenConfig().anchoredPosition(_scorePanelOriginalPoistion, false).setEaseType(_easeType).onComplete((onComplete4) =>
                {
                    OnOutFinish(nextPanel);
                }));
        }
    }
}
