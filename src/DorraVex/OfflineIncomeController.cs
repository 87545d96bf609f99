/*
 * Pays out gems earned while the game was closed, at most once until the static payoutCheckNeeded
 * flag is set back to true. CheckOfflineIncome reads the amount from IncomeProfile. A zero amount
 * is skipped, small amounts are credited directly, and larger ones open a panel where the player
 * collects the normal amount or watches a reward video for double. Every path that finishes the
 * check records the payout time. Every exit, immediate or after the fade-out, deactivates the
 * object and invokes OnFinishAction.
 */
using System;
using Fancy;
using Fancy.Ads;
using UnityEngine;
using UnityEngine.UI;
namespace DorraVex {
    public class OfflineIncomeController : MonoBehaviour {
        [SerializeField] private Text gemEarnedText;
        [SerializeField] private Text doubleEarnedText;
        [SerializeField] private AudioClip _collectAudioClip;
        [SerializeField] private AudioClip _doubleAudioClip;
        [SerializeField] private GameObject _doubleButton;
        [SerializeField] private BaseAnimationController _animationController;
        [SerializeField] private CollectGemAnimation _collectGemAnimation;
        public Action OnFinishAction;
        /// <summary>
        /// Starts true, so the first CheckOfflineIncome call does the payout check. Later calls
        /// skip straight to the finish callback until the flag is set back to true.
        /// </summary>
        public static bool payoutCheckNeeded = true;
        private long _gemEarned;
        // Set by the first payout of a showing, so later taps during the fade-out pay nothing.
        private bool _done;
        /// <summary>
        /// Returns true only when the collect panel is being shown. In every other case the finish
        /// callback has already run by the time it returns.
        /// </summary>
        public bool CheckOfflineIncome () {
            if (payoutCheckNeeded) {
                payoutCheckNeeded = false;
                gameObject.SetActive (true);
                return DoOfflinePayoutCheck ();
            } else {
                DisableAndCallback ();
                return false;
            }
        }
        /// <summary>
        /// Re-arms the single-payout guard each time the panel appears. The double button is
        /// offered only when the ad system is available.
        /// </summary>
        private void OnEnable () {
            _done = false;
            if (AdsCenter.IsAvailable ()) {
                _doubleButton.SetActive (true);
            } else {
                _doubleButton.SetActive (false);
            }
        }

        public void onGemEarnedButtonClick () {
            if (_done) {
                return;
            }
            _done = true;
            FadeOut ();
            UnitySingleton<AudioController>.instance.PlayAudio (_collectAudioClip);
            // This path does not call AddGems. The amount is passed to the collect animation, with
            // a count of 6 against 8 for the doubled payout.
            _collectGemAnimation.Play (_gemEarned, null, 6);
        }

        public void OnDoubleBonusButtonClick () {
            // Finished doubles the payout; Skipped collects the normal amount; any other result
            // keeps the panel open with an error message so the player can choose again.
            AdsCenter.ShowAd (AdType.RewardVideo, delegate (AbstractAd ad) {
                AdResult result = ad.result;
                if (result == AdResult.Finished) {
                    if (_done) {
                        return;
                    }
                    _done = true;
                    // Doubling in place makes the collected amount match doubleEarnedText, so 50
                    // becomes 100.
                    _gemEarned += _gemEarned;
                    FadeOut ();
                    UnitySingleton<AudioController>.instance.PlayAudio (_doubleAudioClip);
                    _collectGemAnimation.Play (_gemEarned, null, 8);
                    AdsHistory.instance.videoAdsTotal++;
                    AdsHistory.instance.Save ();
                    return;
                }
                if (result != AdResult.Skipped) {
                    UnitySingleton<MessageBar>.instance.AddToQueue ("failure to play video", 1f);
                    return;
                }
                // A skipped video falls through to the normal collect, which does its own check of
                // the _done guard.
                onGemEarnedButtonClick ();
            });
        }

        private void PayoutDone () {
            // Stores the current local time in ticks as the new baseline for GetOfflineIncome.
            IncomeProfile.instance.lastPayoutTime = DateTime.Now.Ticks;
            IncomeProfile.instance.Save ();
        }

        /// <summary>
        /// A zero amount records the time and finishes. Amounts under 10, or any amount while the
        /// fire-rate level is below 1, are credited at once without the panel. Otherwise the panel
        /// shows the normal and doubled values. The payout time is recorded before the player
        /// chooses, so closing the game at that point does not accrue the same time again.
        /// </summary>
        private bool DoOfflinePayoutCheck () {
            _gemEarned = IncomeProfile.instance.GetOfflineIncome ();
            if (_gemEarned == 0L) {
                PayoutDone ();
                DisableAndCallback ();
                return false;
            }
            if (_gemEarned < 10L || WeaponProfile.instance.fireRateLevel < 1) {
                AddGems ();
                PayoutDone ();
                DisableAndCallback ();
                return false;
            }
            gemEarnedText.text = _gemEarned.ToBriefNumber ();
            doubleEarnedText.text = (_gemEarned * 2L).ToBriefNumber ();
            FadeIn ();
            PayoutDone ();
            return true;
        }
        private void AddGems () {
            PlayData.instance.gemBalance += _gemEarned;
            PlayData.instance.Save ();
            GemBar.instance.CollectGem (_gemEarned);
        }

        private void FadeIn () {
            _animationController.In ();
        }

        private void FadeOut () {
            _animationController.Out ();
            // The handler is attached after Out is called and clears itself before running, so the
            // deactivation and the finish callback happen once per fade-out.
            _animationController.outFinishAction = delegate {
                _animationController.outFinishAction = null;
                DisableAndCallback ();
            };
        }

        private void DisableAndCallback () {
            gameObject.SetActive (false);
            if (OnFinishAction != null) {
                OnFinishAction ();
            }
        }

    }
}
