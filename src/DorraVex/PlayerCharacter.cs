/*
 * Spawns the chosen character prefab as a child of this object and exposes its parts to the other
 * player components. Reload picks the character id, either at random from unlocked ones or the
 * active one. It rebuilds only when that id differs from SessionStats.loadedCharacterId; otherwise
 * it just resets the model's local position. After a build, component references point at the new
 * instance, CharacterCollider gets this object's PlayerHealth and PlayerAbilities, and
 * onReloadFinished fires.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class PlayerCharacter : MonoBehaviour
    {
        public CharacterCollider characterCollider;
        public Animator animator;
        public Blink blink;

        public GameObject lightBulletPrefab;
        public GameObject darkBulletPrefab;
        public float bulletPadding;
        /// <summary>
        /// Fires only after a new character is built, not when Reload just resets the existing
        /// model.
        /// </summary>
        public UnityEvent onReloadFinished;

        public Transform firePoint
        {
            get { return characterCollider.firePoint; }
        }

        protected GameObject _character;

        public void Reload()
        {
            string characterId = null;
            CharacterProfile profile = CharacterProfile.instance;
            if (profile.randomEnabled)
            {
                characterId = profile.GetRandomUnlockedCharacterId();
            }
            else
            {
                characterId = profile.activeCharacterId;
            }

            // Comparing with the session's loaded id avoids rebuilding the same character on every
            // reload.
            if (SessionStats.instance.loadedCharacterId != characterId)
            {
                CleanUp();
                CharacterDefinition characterDefinition = CharacterDatabase.instance.GetCharacterDataForId(characterId);
                // With no id chosen, the definition returned for null is unlocked, made active if
                // none is active, and saved to the profile.
                if (characterId == null)
                {
                    profile.MakeCharacterUnlocked(characterDefinition.id);
                    if (profile.activeCharacterId == null)
                    {
                        profile.activeCharacterId = characterDefinition.id;
                    }
                    profile.Save();
                }

                LoadCharacter(characterDefinition);
            }
            else
            {
                // Same character: only its local position is reset and onReloadFinished is not
                // raised.
                Reset();
            }
        }

        public void SetColliderEnabled(bool enabled)
        {
            if (characterCollider != null)
            {
                characterCollider.SetColliderEnabled(enabled);
            }
        }

        protected void Reset()
        {
            // Needs a loaded character; it reads _character without a null check.
            _character.transform.localPosition = Vector3.zero;
        }

        private void LoadCharacter(CharacterDefinition characterData)
        {
            _character = Instantiate(characterData.prefab, transform);
            if (_character == null)
            {
                Debug.LogError("Character prefab is null: " + characterData.prefab.name);
                return;
            }

            // Must run before the collider wiring below, because it replaces characterCollider
            // with the new instance's component.
            InitCharacterComponents(characterData);

            characterCollider.health = GetComponent<PlayerHealth>();
            characterCollider.playerAbilities = GetComponent<PlayerAbilities>();

            Reset();

            // Recording the id last means a later Reload with the same id will only reset.
            SessionStats.instance.loadedCharacterId = characterData.id;
            onReloadFinished.Invoke();
        }

        protected void InitCharacterComponents(CharacterDefinition characterData)
        {
            characterCollider = _character.GetComponent<CharacterCollider>();
            animator = _character.GetComponentInChildren<Animator>();
            // Blink starts off; PlayerController turns it on during the grace period after a
            // continue.
            blink = _character.GetComponent<Blink>();
            if (blink)
            {
                blink.enabled = false;
            }
            lightBulletPrefab = characterData.lightBulletPrefab;
            darkBulletPrefab = characterData.darkBulletPrefab;
            bulletPadding = characterData.bulletPadding;
        }

        protected void CleanUp()
        {
            if (_character != null)
            {
                Destroy(_character);
                _character = null;
            }
        }
    }
}
