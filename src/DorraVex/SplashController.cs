/*
 * On launch, initialises ads. If init succeeds and the first-start action has not set
 * _isFirstTimeStart, a splash ad is shown and build scene 1 loads when the ad completes; otherwise
 * scene 1 loads straight away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fancy.Ads;

namespace DorraVex
{
public class SplashController : MonoBehaviour {

	private bool _isFirstTimeStart;

	private void Start() {
		AdsHistory.instance.DoFirstTimeStartGameAction(() => _isFirstTimeStart = true);

		AdsCenter.Init((success) => {
			if (success && !_isFirstTimeStart) {
				AdsCenter.ShowAd(AdType.Splash, OnSplashAdsComplete);
			} else {
				SceneManager.LoadScene(1);
			}
		});
	}

	private void OnSplashAdsComplete(AbstractAd ad) {
		AdsCenter.HideAd(AdType.Splash, true);
		SceneManager.LoadScene(1);
	}

}
}
