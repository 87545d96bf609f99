/*
 * Holds the player's active pet: it builds the pet prefab for the selected id, keeps it following
 * the player's animator, and switches its ability on and off. Reload rebuilds the pet only when
 * the selected id has changed. OnPlayerReloaded must run after the player character is loaded,
 * because it reads that character's animator. After a continue, LifeContinued turns the pet back
 * on and makes it blink for _invincibleTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class PetController : MonoBehaviour
    {
        [SerializeField]
        private PlayerController _playerController;

        [SerializeField]
        private PetMovement _petMovement;

        [SerializeField]
        private GameObject _dieVfxPrefab;

        [SerializeField]
        private float _invincibleTime = 3f;

        /// <summary>
        /// Set by LoadPet and read by most public methods, so Reload must run before they are used.
        /// </summary>
        private PetAbility _currentPetAbility;
        /// <summary>
        /// Id of the pet that is currently built; Reload compares it to decide whether to rebuild.
        /// </summary>
        private string _loadedId;
        private Blink _blink;

        private PlayerCharacter _playerCharacter;
        private GameObject _dieVfx;

        public void OnPlayerReloaded()
        {
            _playerCharacter = _playerController.GetComponent<PlayerCharacter>();
            // Follows the loaded character's animator transform, so it must be set again whenever
            // the player character is replaced.
            _petMovement.target = _playerCharacter.animator.transform;
        }

        public void ActivePet(bool active)
        {
            _currentPetAbility.gameObject.SetActive(active);
        }

        public void ActivePetAbility(bool active)
        {
            _currentPetAbility.enabled = active;
        }

        public void LifeContinued()
        {
            ActivePet(true);
            ActivePetAbility(true);
            StartCoroutine(DoContinueInvincible());
        }

        public void CleanUP()
        {
            _currentPetAbility.CleanUp();
        }

        public void ShowDieVfx()
        {
            // Only one death effect exists at a time; a previous one is destroyed before the new
            // one is parented here.
            if (_dieVfx != null)
            {
                Destroy(_dieVfx);
            }
            _dieVfx = Instantiate<GameObject>(_dieVfxPrefab, transform);
        }

        private IEnumerator DoContinueInvincible()
        {
            // The pet only blinks here and gets no damage immunity; PlayerController handles the
            // player's invincibility.
            _blink.enabled = true;
            yield return new WaitForSeconds(_invincibleTime);
            _blink.enabled = false;
        }

        public void Reload()
        {
            string id = PetProfile.instance.activePetId;
            // Rebuilds when nothing is loaded yet or the profile's active id differs; otherwise
            // the current pet is kept as it is.
            if (_currentPetAbility == null || _loadedId != id)
            {
                if (_currentPetAbility != null)
                {
                    // The old ability gets CleanUp before its object is destroyed, so whatever it
                    // spawned is released first.
                    _currentPetAbility.CleanUp();
                    Destroy(_currentPetAbility.gameObject);
                }
                LoadPet(id);
                _loadedId = id;
            }
        }

        public float GetCoolDownProgress()
        {
            return _currentPetAbility.coolDownProgress;
        }

        private void LoadPet(string id)
        {
            _currentPetAbility = null;
            PetDefinition petDef = PetDatabase.instance.GetPetDefinitionById(id);
            // worldPositionStays false puts the prefab at its own local offset under this
            // controller.
            GameObject petGo = Instantiate(petDef.prefab, transform, false);
            if (petGo != null)
            {
                _currentPetAbility = petGo.GetComponent<PetAbility>();
                _currentPetAbility.Init(petDef, _playerController);

                _blink = petGo.GetComponent<Blink>();
                // Blinking starts off and is turned on only by DoContinueInvincible.
                _blink.enabled = false;
            }
        }

    }
}
