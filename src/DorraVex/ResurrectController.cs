/*
 * Offers a second chance after losing. A countdown ring runs for _duration, and if it expires the
 * game-over panel is shown. Tapping the button plays a reward video. A finished video raises the
 * second-chance event and leads to the level-info panel, and any other result leads to game over.
 * If the app resumes from pause and the ad callback does not arrive within _timeout, the game goes
 * to game over. State is reset each time the object is enabled.
 */
using Fancy;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.UI;
namespace DorraVex {
    public class ResurrectController : MonoBehaviour {
        [SerializeField] private float _duration = 4f;
        [SerializeField] private GameObject _gameOverPanel;
        [SerializeField] private float _timeout = 2f;
        [SerializeField] private Fancy.GameEvent _uISecondChanceEvent;
        [SerializeField] private GameObject _levelInfoPanel;
        [SerializeField] private GameObject _entryButton;
        [SerializeField] private Image _circle;

        /// <summary>
        /// RewardVideoRequested waits with no time limit. Only a resume from pause, which leads to
        /// ApplicationResume, or the ad callback, which leads to RewardVideoDone, moves it on. End
        /// is terminal until the object is re-enabled.
        /// </summary>
        private enum State {
            Idle,
            RewardVideoRequested,
            ApplicationResume,
            RewardVideoDone,
            End
        }

        private float _runTime;
        private State _state;

        private AbstractAd _adObject;

        private void OnEnable () {
            _runTime = 0f;
            _adObject = null;
            _state = State.Idle;
            _entryButton.SetActive (true);
        }

        private void OnApplicationPause (bool pause) {
            Debug.Log ("OnApplicationPause: " + pause);
            // Only a resume while the video request is pending starts the timeout. The timer is
            // reused from zero for that wait.
            if (pause == false && _state == State.RewardVideoRequested) {
                _runTime = 0;
                _state = State.ApplicationResume;
            }
        }

        public void OnSurrectButtonClick () {
            if (_state == State.RewardVideoRequested) {
                return;
            }
            _entryButton.SetActive (false);
            _state = State.RewardVideoRequested;
            FancyAnalytics.CustomEvent ("fuhuo", AnalyticsHelper.CurrentLevel);
            // Resetting this counter holds back the main menu's full-screen video until
            // AdsHistory.fullScreenVideoCounter climbs back to 5.
            AdsHistory.instance.fullScreenVideoCounter = 0;
            AdsCenter.ShowAd (AdType.RewardVideo, delegate (AbstractAd ad) {
                // A callback arriving after the timeout or countdown has ended is dropped. The
                // result is stored and handled on the next Update, not inside the callback.
                if (_state != State.End) {
                    _state = State.RewardVideoDone;
                    _adObject = ad;
                }
            });
        }

        // Update is called once per frame
        private void Update () {
            switch (_state) {
                case State.Idle:
                    UpdateIdle ();
                    return;
                case State.RewardVideoRequested:
                    break;
                case State.ApplicationResume:
                    WaitForTimeout ();
                    return;
                case State.RewardVideoDone:
                    RewardVideoDone ();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The ring empties as time runs out. With a 4 s duration, 1 s in gives a fill of 0.75, and
        /// at 4 s the state ends and the game-over panel follows.
        /// </summary>
        void UpdateIdle () {
            _runTime += Time.deltaTime;

            if (_runTime >= _duration) {
                _state = State.End;
                GetComponent<BaseAnimationController> ().Out (_gameOverPanel);
            }

            _circle.fillAmount = 1f - _runTime / _duration;
        }
        void WaitForTimeout () {
            _runTime += Time.deltaTime;
            if (_runTime >= _timeout) {
                _state = State.End;
                GetComponent<BaseAnimationController> ().Out (_gameOverPanel);
            }
        }
        /// <summary>
        /// Ends the state first, so the result is handled once. The reward counts towards
        /// videoAdsTotal only when the video finished.
        /// </summary>
        void RewardVideoDone () {
            _state = State.End;
            if (_adObject.result == AdResult.Finished) {
                _uISecondChanceEvent.Raise ();
                GetComponent<BaseAnimationController> ().Out (_levelInfoPanel);
                AdsHistory.instance.videoAdsTotal++;
                AdsHistory.instance.Save ();
            } else {
                GetComponent<BaseAnimationController> ().Out (_gameOverPanel);
            }
        }
    }
}
