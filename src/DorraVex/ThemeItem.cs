/*
 * Fills a store tile from a ThemeDefinition the same way the character tile does, reading lock and
 * new-unlock state from ThemeProfile and progress from UnlockStats.
 */
using UnityEngine;

namespace DorraVex
{
public class ThemeItem : ProductItem {
	[HideInInspector]
	public ThemeDefinition theme;

	public override void Init(object data) {
		base.Init(data);
		theme = (ThemeDefinition)data;
		if (ThemeProfile.instance.IsThemeUnlocked(theme.id)) {
			_icon1.sprite = theme.unlockIcon;
			Unlock();
		} else {
			_icon1.sprite = theme.lockIcon;
			RefreshUnlockProgress();
			Lock();
		}
		if (ThemeProfile.instance.IsThemeNewUnlocked(theme.id)) {
			_redPoint.SetActive(true);
		} else {
			_redPoint.SetActive(false);
		}
	}

	protected override void RefreshUnlockProgress() {
		// Float division of the current stat value by unlockValue, so 5 of 20 sets the slider to
		// 0.25.
		float progress = UnlockStats.instance.GetCurrentValue(theme.unlockStats) / (theme.unlockValue * 1.0f);
		_unlockProgressSlider.value = progress;
	}

	public override void Unlock() {
		base.Unlock();
		_icon1.sprite = theme.unlockIcon;
	}

}
}
