/*
 * Announces items unlocked since the last check, one popup at a time. Show queues new character
 * ids and then new theme ids, runs the pet check without queueing anything, and deactivates the
 * object when the queue is empty. Each popup plays the In animation and a sound, and a coroutine
 * calls Hide after _nextTime seconds. Hide plays Out; when Out finishes, the next queued item is
 * shown, or after the last one both profiles are saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace DorraVex
{

public class UnlockSuccessController : MonoBehaviour {

	[SerializeField]
	private Text _title;

	[SerializeField]
	private Image _icon;

	[SerializeField]
	private Image _characterBg;

	[SerializeField]
	private Image _themeBg;

	[SerializeField]
	private SettingAnimationController _animationController;

	[SerializeField]
	private Text conditionText;

	[SerializeField]
	private float _nextTime = 5.0f;

	[SerializeField]
	private AudioClip _unlockAudioClip;

	private float _timer;

	private List<UnlockInfo> _unlockInfos = new List<UnlockInfo>();
	public struct UnlockInfo {
		public bool isCharacter;
		public string id;
	}

	public void Show() {
		// Hide calls are ignored until one second before the first popup's wait ends, which with
		// the default of 5 seconds means for 4 seconds after Show. _timer is set only here, so
		// later popups get no such guard.
		_timer = Time.time + _nextTime - 1.0f;
		_unlockInfos.Clear();
		List<string> charactersId = CharacterProfile.instance.CheckForCharactersToUnlock();
		CacheUnlockInfo(charactersId, true);


		List<string> themesId = ThemeProfile.instance.CheckForThemesToUnlock();
		CacheUnlockInfo(themesId, false);

		PetProfile.instance.CheckForPetsToUnlock();

		if (_unlockInfos.Count == 0) {
			gameObject.SetActive(false);
		} else {
			CheckAndShowUnlockInfo();
		}
	}

	private void CacheUnlockInfo(List<string> ids, bool isCharacter) {
		foreach (string id in ids) {
			UnlockInfo info;
			info.isCharacter = isCharacter;
			info.id = id;
			_unlockInfos.Add(info);
		}
	}

	private void CheckAndShowUnlockInfo() {
		// The queue is first in, first out: characters come before themes, each in the order its
		// profile returned them.
		UnlockInfo info = _unlockInfos[0];
		_unlockInfos.Remove(info);
		ShowUnlockInfo(info);
	}

	private void ShowUnlockInfo(UnlockInfo info) {
		string condition = "";

		// Both backgrounds are hidden first, so a character popup followed by a theme popup never
		// shows both.
		_characterBg.gameObject.SetActive(false);
		_themeBg.gameObject.SetActive(false);

		if (info.isCharacter) {
			CharacterDefinition characterDef = UnitySingleton<CharacterDatabase>.instance.GetCharacterDataForId(info.id);
			_icon.sprite = characterDef.unlockIcon;
			_characterBg.gameObject.SetActive(true);
			_title.text = UnitySingleton<LocalizationManager>.instance.GetText("NewCharacter");
			condition = string.Format(UnitySingleton<LocalizationManager>.instance.GetText(characterDef.unlockStats), characterDef.unlockValue);
		} else {
			ThemeDefinition themeDef = UnitySingleton<ThemeDatabase>.instance.GetThemeDataForId(info.id);
			_icon.sprite = themeDef.unlockIcon;
			_themeBg.gameObject.SetActive(true);
			_title.text = UnitySingleton<LocalizationManager>.instance.GetText("NewTheme");
			condition = string.Format(UnitySingleton<LocalizationManager>.instance.GetText(themeDef.unlockStats), themeDef.unlockValue);
		}
		_title.SetNativeSize();
		_icon.SetNativeSize();
		conditionText.text = condition;
		_animationController.In();
		UnitySingleton<AudioController>.instance.PlayAudio(_unlockAudioClip);
		StartCoroutine(waitToShowNextUnlockInfo());
	}

	private IEnumerator waitToShowNextUnlockInfo() {
		yield return new WaitForSeconds(_nextTime);
		Hide();

	}

	public void Hide() {
		// 防止上面多个协程一起执行
		if (_timer >= Time.time) {
			return;
		}
		// The popup's own wait ends here, so it cannot hide the next popup later.
		StopAllCoroutines();

		// The callback clears itself before showing the next popup, so a later Out does not run it
		// again.
		_animationController.outFinishAction = delegate {
			_animationController.outFinishAction = null;
			if (_unlockInfos.Count > 0) {
				CheckAndShowUnlockInfo();
			} else {
				CharacterProfile.instance.Save();
				ThemeProfile.instance.Save();
			}
		};
		_animationController.Out(null);
	}
}
}
