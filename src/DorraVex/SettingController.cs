/*
 * Drives two on/off switches, for sound effects and vibration, backed by GameSettings fields.
 * OnEnable snaps each switch to its stored value without animation. A click flips the value
 * through a ref, saves GameSettings and tweens the knob; the sound switch also passes the new
 * value to AudioController. A switch shows the open or closed background sprite, and the button's
 * first child is the knob, at x=+45 when on and -45 when off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
public class SettingController : MonoBehaviour {
	[SerializeField]
	private Sprite _openBgSprite;

	[SerializeField]
	private Sprite _closeBgSprite;

	[SerializeField]
	private Button _audioBtn;

	[SerializeField]
	private Button _shakeBtn;

	private GoTween _audioBtnTween;

	private GoTween _shakeBtnTween;

	private void OnEnable() {
		SetButtonByState(_audioBtn, GameSettings.instance.soundFxOn);
		SetButtonByState(_shakeBtn, GameSettings.instance.vibrationOn);
	}

	public void OnAudioBtnClicked() {
		// Completing the previous tween first snaps the knob to its last target, so two quick
		// clicks never leave two tweens moving the same knob.
		if (_audioBtnTween != null) {
			_audioBtnTween.complete();
			_audioBtnTween = null;
		}
		// Passing by ref flips the GameSettings value itself, which the language allows only
		// because soundFxOn is a field and not a property.
		_audioBtnTween = OnBtnClicked(_audioBtn, ref GameSettings.instance.soundFxOn);
        UnitySingleton<AudioController>.instance.SetSoundOnOff(GameSettings.instance.soundFxOn);
	}

	public void OnShakeBtnClicked() {
		if (_shakeBtnTween != null) {
			_shakeBtnTween.complete();
			_shakeBtnTween = null;
		}
		_shakeBtnTween = OnBtnClicked(_shakeBtn, ref GameSettings.instance.vibrationOn);
	}

	private GoTween OnBtnClicked(Button btn, ref bool state) {
		state = !state;
		btn.GetComponent<Image>().sprite = state ? _openBgSprite : _closeBgSprite;
		Image img = btn.transform.GetChild(0).GetComponent<Image>();
		Vector2 toAnchorPos = state ? new Vector2(45.0f, 0.0f) : new Vector2(-45.0f, 0.0f);
		GameSettings.instance.Save();
		return Go.to(img.rectTransform, 0.2f, new GoTweenConfig().anchoredPosition(toAnchorPos));
	}

	private void SetButtonByState(Button btn, bool state) {
		btn.GetComponent<Image>().sprite = state ? _openBgSprite : _closeBgSprite;
		Image img = btn.transform.GetChild(0).GetComponent<Image>();
		Vector2 toAnchorPos = state ? new Vector2(45.0f, 0.0f) : new Vector2(-45.0f, 0.0f);
		img.rectTransform.anchoredPosition = toAnchorPos;
	}

	/// <summary>
	/// Marks every theme and every character in the databases as unlocked, and saves each profile
	/// once after its loop.
	/// </summary>
	private void unlockAllThemesAndCharacterForTest() {
		ThemeDefinition[] themes = UnitySingleton<ThemeDatabase>.instance.GetAllThemes();
		foreach (ThemeDefinition theme in themes) {
			ThemeProfile.instance.MakeThemeUnlocked(theme.id);
		}
		ThemeProfile.instance.Save();

		CharacterDefinition[] characters = UnitySingleton<CharacterDatabase>.instance.GetAllCharacters();
		foreach (CharacterDefinition character in characters) {
			CharacterProfile.instance.MakeCharacterUnlocked(character.id);
		}
		CharacterProfile.instance.Save();
	}

}
}
