/*
 * Builds the brother from the session's loaded character: it instantiates that character's brother
 * prefab under this object, initialises the shared components, links the brother's health with the
 * animator and collider, sets up shooting, then raises the reload-finished event.
 */
using UnityEngine;

namespace DorraVex
{
	public class BrotherCharacter : PlayerCharacter
	{
		public void LoadBrotherCharacter()
		{
			CharacterDefinition visual = UnitySingleton<CharacterDatabase>.instance.GetCharacterDataForId(SessionStats.instance.loadedCharacterId);

			_character = Instantiate(visual.brotherPrefab, transform);

			InitCharacterComponents(visual);

			// Set Brother related things here

			BrotherHealth health = GetComponent<BrotherHealth>();
			health.SetAnimator(animator);
			characterCollider.health = health;

			GetComponent<BrotherShooting>().SetupCharacter(this);

			onReloadFinished.Invoke();
		}
	}

}
