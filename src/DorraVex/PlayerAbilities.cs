/*
 * Keeps the player's running power-ups in _activePowerUpList and drives their timers.
 * CharacterCollider calls UsePowerUp on pickup, Update ticks each active entry and removes those
 * that have expired, and Reload, CleanPowerUps, ClearPowerUp, Pause and Resume act on the whole
 * list or on one entry. Power-up objects moved into the list are made children of this object and
 * deactivated, so the effect stays with the player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class PlayerAbilities : MonoBehaviour
    {
        [SerializeField]
        private PowerUpList _activePowerUpList;

        [SerializeField]
        private GameObject _useVFXPrefab;

        [SerializeField]
        private AudioClip _pickupAudioClip;

        [SerializeField]
        private float _volume = 0.8f;

        /// <summary>
        /// Reused each frame to gather expired power-ups, so they are removed after the loop and
        /// not while it iterates.
        /// </summary>
        private List<PowerUp> _powerUpEnded = new List<PowerUp>();

        public void UsePowerUp(PowerUp powerUp)
        {
            GameObject go = Instantiate(_useVFXPrefab);
            go.transform.position = powerUp.transform.position;
            // The pickup effect spawns at the power-up's position and is destroyed after 2
            // seconds.
            Destroy(go, 2);

            List<PowerUp> activeList = _activePowerUpList.Items;
            for (int i = 0; i < activeList.Count; ++i)
            {
                // Has this power up already active?
                if (activeList[i].GetPowerUpType() == powerUp.GetPowerUpType())
                {
                    // Yes, reset time
                    activeList[i].ResetTime();
                    // When the type is already active, the new pickup is destroyed and only the
                    // existing timer restarts, so pickup count and sound are skipped.
                    Destroy(powerUp.gameObject);
                    return;
                }
            }

            // No, add them into active list
            powerUp.gameObject.SetActive(false);
            // Reparenting with worldPositionStays true keeps its world position and ties its
            // lifetime to the player.
            powerUp.transform.SetParent(transform, true);
            _activePowerUpList.Add(powerUp);
            powerUp.StartEffect(gameObject);
            PlayData.instance.powerupsCollectedTotal += 1;

            // Play sound
            AudioController.instance.PlayAudio(_pickupAudioClip, _volume);
        }

        public void Reload()
        {
            var activeList = _activePowerUpList.Items;
            for (int i = 0; i < activeList.Count; ++i)
            {
                PowerUp powerUp = activeList[i];
                if (powerUp != null)
                {
                    // PowerUp.Reload ends and restarts the effect on this player but keeps elapsed
                    // time, so the remaining duration is unchanged.
                    powerUp.Reload(gameObject);
                }
            }
        }

        public void CleanPowerUps()
        {
            var activeList = _activePowerUpList.Items;
            for (int i = 0; i < activeList.Count; ++i)
            {
                PowerUp powerUp = activeList[i];
                if (powerUp != null)
                {
                    powerUp.EndEffect(gameObject);
                    Destroy(powerUp.gameObject);
                }
            }
            // Cleared after the loop so destroyed entries are not left in the list.
            activeList.Clear();
        }

        public void ClearPowerUp(PowerUp powerUp)
        {
            // Unknown power-ups are ignored, so calling this twice for the same one ends its
            // effect only once.
            if (_activePowerUpList.Items.Contains(powerUp))
            {
                _activePowerUpList.Items.Remove(powerUp);
                powerUp.EndEffect(gameObject);
                Destroy(powerUp.gameObject);
            }
        }

        public void Pause()
        {
            SetPowerUpsEnabled(false);
        }

        public void Resume()
        {
            SetPowerUpsEnabled(true);
        }

        private void SetPowerUpsEnabled(bool enabled)
        {
            var activeList = _activePowerUpList.Items;
            for (int i = 0; i < activeList.Count; ++i)
            {
                activeList[i].enabled = enabled;
            }
        }

        void Start()
        {
            // Empties the list before the first Update.
            _activePowerUpList.Items.Clear();
        }

        void Update()
        {
            List<PowerUp> powerUpEnded = _powerUpEnded;
            powerUpEnded.Clear();

            List<PowerUp> activeList = _activePowerUpList.Items;
            for (int i = 0; i < activeList.Count; ++i)
            {
                PowerUp powerUp = activeList[i];
                if (powerUp == null)
                    continue;

                // An expired power-up is ended one frame after the Tick that marks it inactive,
                // because the active check runs before Tick.
                if (powerUp.active)
                {
                    powerUp.Tick();
                }
                else
                {
                    powerUp.EndEffect(gameObject);
                    powerUpEnded.Add(powerUp);
                }
            }

            // Each expired entry is removed and its object destroyed; null entries were skipped
            // above and stay in the list.
            for (int i = powerUpEnded.Count - 1; i >= 0; --i)
            {
                PowerUp powerUp = powerUpEnded[i];
                activeList.Remove(powerUp);
                Destroy(powerUp.gameObject);
            }
        }
    }
}
