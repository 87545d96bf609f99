/*
 * Keeps one object alive across scene loads and reports app pause, resume and quit to Umeng
 * Analytics.
 */
using UnityEngine;

public class UmengAndroidLifeCycleCallBack : MonoBehaviour {

	private void Awake() {
		DontDestroyOnLoad(transform.gameObject); 
	}

	private void OnApplicationPause(bool isPause) {
		if (isPause) {
			Umeng.Analytics.onPause();
		} else {
			Umeng.Analytics.onResume();
		}
	}

	private void OnApplicationQuit() {
		Umeng.Analytics.onKillProcess();
	}
}
