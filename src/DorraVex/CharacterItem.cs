/*
 * Fills a store tile from a CharacterDefinition: it picks the unlocked or locked icon from
 * CharacterProfile, toggles the lock overlays through the base class, and shows unlock progress
 * for locked characters. Characters whose name contains "_dog" get a different vertical layout. A
 * red point marks characters that were newly unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{

public class CharacterItem : ProductItem {
	[SerializeField]
	private float _dogIconAnchorPositionY = 137.0f;

	[SerializeField]
	private float _dogShadowAnchorPositionY = -117.0f;

	[HideInInspector]
	public CharacterDefinition character;

	public override void Init(object data) {
		base.Init(data);
		character = (CharacterDefinition)data;
		if (CharacterProfile.instance.IsCharacterUnlocked(character.id)) {
			_icon1.sprite = character.unlockIcon;
			Unlock();
		} else {
			_icon1.sprite = character.lockIcon;
			RefreshUnlockProgress();
			Lock();
		}
		_icon1.SetNativeSize();
		// For these characters, the icon's parent moves to _dogShadowAnchorPositionY and the icon
		// moves to _dogIconAnchorPositionY; only y changes and x is kept.
		if (character.name.Contains("_dog")) {
			RectTransform parent = _icon1.rectTransform.parent.transform as RectTransform;
			Vector2 anchor = parent.anchoredPosition;
			anchor.y = _dogShadowAnchorPositionY;
			parent.anchoredPosition = anchor;

			anchor = _icon1.rectTransform.anchoredPosition;
			anchor.y = _dogIconAnchorPositionY;
			_icon1.rectTransform.anchoredPosition = anchor;
		}

		if (CharacterProfile.instance.IsCharacterNewUnlocked(character.id)) {
			_redPoint.SetActive(true);
		} else {
			_redPoint.SetActive(false);
		}
	}

	protected override void RefreshUnlockProgress() {
		// Multiplying by 1.0f forces float division, so a current value of 3 against 10 sets the
		// slider to 0.3.
		float progress = UnlockStats.instance.GetCurrentValue(character.unlockStats) / (character.unlockValue * 1.0f);
		_unlockProgressSlider.value = progress;
	}

	public override void Unlock() {
		base.Unlock();
		_icon1.sprite = character.unlockIcon;
	}

}
}
