/*
 * Shows how to unlock a locked store item. It plays the panel's In animation, then formats the
 * localized text for the item's unlockStats key with unlockValue as {0}. Back plays the Out
 * animation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraVex
{
public class UnlockConditionController : MonoBehaviour {

	[SerializeField]
	private Text _conditionText;

	[SerializeField]
	private BaseAnimationController _animationController;

	public void Show(ProductItem item) {
		_animationController.In();
		string condition = "";
		// Any type other than exactly CharacterItem is cast to ThemeItem in the else branch.
		if (item.GetType() == typeof(CharacterItem)) {
			CharacterItem m_item = (CharacterItem)item;
			condition = string.Format(UnitySingleton<LocalizationManager>.instance.GetText(m_item.character.unlockStats), m_item.character.unlockValue);
		} else {
			ThemeItem m_item = (ThemeItem)item;
			condition = string.Format(UnitySingleton<LocalizationManager>.instance.GetText(m_item.theme.unlockStats), m_item.theme.unlockValue);
		}
		_conditionText.text = condition;
	}

	public void Back() {
		_animationController.Out(null);
	}

}
}
