/*
 * Runs a reward-video prize wheel that multiplies a reward. Show opens it, and the start button
 * plays a reward video. A finished video draws the prize multiplier from a shuffle queue and
 * starts a vertical scroll of two labelled items through the _showList values. After a random
 * number of full rounds, the scroll stops when the visible label contains the drawn prize. After
 * _waitDuration the panel animates out, and the multiplier is passed to the callback given to
 * Show.
 */
using System;
using System.Collections;
using Fancy;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
namespace DorraVex {
    public class PrizeController : MonoBehaviour {
        [SerializeField] private float _moveHeight = 160f;
        [SerializeField] private float _moveSpeed = 50f;
        [SerializeField] private int _minRound = 3;
        [SerializeField] private int _maxRound = 6;
        /// <summary>
        /// Values cycled through the scrolling labels, shown as "X2" to "X5". _nextShowIndex wraps
        /// over this array, and each wrap counts as one round.
        /// </summary>
        [SerializeField] private int[] _showList = {
            2,
            3,
            4,
            5
        };
        [SerializeField] private RectTransform[] _items;
        [SerializeField] private Text[] _texts;
        [SerializeField] private float _waitDuration = 1.5F;
        [SerializeField] private BaseAnimationController _animationController;

        private ShuffleQueue<int> _prizeQueue = new ShuffleQueue<int> ();

        /// <summary>
        /// Fills the prize queue that StartPrizeAnimation draws each multiplier from with GetNext.
        /// </summary>
        private void Awake () {
            _prizeQueue.Add (2, 1);
            _prizeQueue.Add (3, 2);
            _prizeQueue.Add (4, 2);
            _prizeQueue.Add (5, 1);
        }
        enum State_E {
            Wait,
            PlayAds,
            PlayPrizeAnimaion,
            End,
        }

        private State_E _state;

        private int _currentPrize;
        private int _randomRound;
        private int _currentRound;

        private int _nextShowIndex = 0;

        private Action<int> _retCallback;
        /// <summary>
        /// The callback is kept until the wheel finishes, or is dropped by Hide. The Wait state
        /// lets the start button accept one click.
        /// </summary>
        public void Show (Action<int> callback) {
            _retCallback = callback;
            _state = State_E.Wait;
            _animationController.In ();
        }

        public void Hide () {
            _retCallback = null;
            _state = State_E.Wait;
            _animationController.Out ();
        }

        public void OnStartButtonClick () {
            // A click is ignored unless the wheel is waiting, so a second tap during the ad or the
            // spin does nothing.
            if (_state != State_E.Wait) {
                return;
            }

            _state = State_E.PlayAds;
            AdsCenter.ShowAd (AdType.RewardVideo, delegate (AbstractAd ad) {
                if (ad.result == AdResult.Finished) {
                    StartPrizeAnimation ();
                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save ();
                } else {
                    // Any result other than Finished, including a skip, returns to Wait so the
                    // player can try again.
                    _state = State_E.Wait;
                }
            });
        }

        private void StartPrizeAnimation () {
            _state = State_E.PlayPrizeAnimaion;
            _currentPrize = _prizeQueue.GetNext ();
            Debug.Log ("current price: " + _currentPrize);
            // Random.Range with ints excludes the maximum, so 3 and 6 give 3, 4 or 5 full rounds
            // before the wheel may stop.
            _randomRound = Random.Range (_minRound, _maxRound);
            _currentRound = 0;
            _nextShowIndex = 0;

            // Seeds one label per item from the start of _showList. With two items the labels read
            // X2 and X3, and _nextShowIndex is left at 2.
            for (int i = 0; i < _items.Length; i++) {
                _texts[i].text = string.Format ("X{0}", _showList[_nextShowIndex]);
                _nextShowIndex++;
            }
        }

        // Update is called once per frame
        void Update () {
            UpdatePrizeAnimation ();
        }

        /// <summary>
        /// Moves every item down by _moveSpeed times the frame time, for example about 0.83 units
        /// at 50 units per second and 60 fps. When an item passes -_moveHeight it is recycled to
        /// the top with the next value and the other item snaps to 0. Only one item is recycled per
        /// frame because of the break.
        /// </summary>
        private void UpdatePrizeAnimation () {
            if (_state != State_E.PlayPrizeAnimaion) {
                return;
            }

            float offset = _moveSpeed * Time.deltaTime;

            for (int i = 0; i < _items.Length; i++) {
                RectTransform item = _items[i];
                Vector2 anchoredPosition = item.anchoredPosition;
                anchoredPosition.y -= offset;
                item.anchoredPosition = anchoredPosition;
                // The other item, which becomes the visible one at y 0 after this recycle.
                var index = i == 0 ? 1 : 0;
                if (anchoredPosition.y > -_moveHeight) {
                    continue;
                }
                Text text = _texts[index];
                // Matching uses Contains on the label, so a prize of 3 stops on "X3". Recycling
                // still finishes this frame, after the state is switched to End.
                if (_currentRound >= _randomRound && text.text.Contains (_currentPrize.ToString ())) {
                    // Done this round animation, enter the EndState
                    prizeAnimationDone ();
                }
                // Recyle
                text = _texts[i];
                text.text = string.Format ("X{0}", _showList[_nextShowIndex]);
                anchoredPosition.y = _moveHeight;
                item.anchoredPosition = anchoredPosition;
                item = _items[index];
                anchoredPosition.y = 0;
                item.anchoredPosition = anchoredPosition;

                _nextShowIndex++;
                // A wrap past the last value counts one round. With 4 values, each round is 4
                // recycles.
                if (_nextShowIndex >= _showList.Length) {
                    _nextShowIndex = 0;
                    _currentRound++;
                }

                break;
            }
        }

        private void prizeAnimationDone () {
            _state = State_E.End;
            StartCoroutine (waitToCallback ());
        }

        /// <summary>
        /// The callback is captured before Hide clears _retCallback. It is then passed
        /// _currentPrize only after the out-animation ends, and the handler clears itself so it
        /// runs once.
        /// </summary>
        private IEnumerator waitToCallback () {
            Action<int> callback = _retCallback;

            yield return new WaitForSeconds (_waitDuration);
            _animationController.outFinishAction = delegate {
                _animationController.outFinishAction = null;
                if (callback != null) {
                    callback (_currentPrize);
                }
            };
            Hide ();
        }
    }
}
