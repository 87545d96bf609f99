/*
 * Coordinates the player's health, character, movement, shooting, abilities and touch input across
 * level reload, start, end and continue. Reload rebuilds or resets the character first and then
 * resets the other parts, leaving the player idle and waiting. StartPlaying enables collision and
 * input, reloads bullets and power-ups, and clears the wait pose. LifeContinued restores health,
 * drops all power-ups, restarts play and adds a timed invincibility window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class PlayerController : MonoBehaviour
    {
        private static readonly int WaitHash = Animator.StringToHash("Wait");

        [SerializeField]
        private PlayerHealth _health;

        [SerializeField]
        private PlayerCharacter _character;

        [SerializeField]
        private PlayerMovement _movement;

        [SerializeField]
        private PlayerShooting _shooting;

        [SerializeField]
        private PlayerAbilities _abilities;

        [SerializeField]
        private ScreenTouchHandler _touchHandler;

        [SerializeField]
        private float _invincibleTime = 3f;

        public void Reload()
        {
            // Runs first because the animator used at the end of Reload belongs to the character
            // this call may replace.
            _character.Reload();
            _health.Reset();
            _movement.Reset();
            _shooting.ResetForNewLevel();

            // A reloaded player has no collider and no touch input until StartPlaying is called.
            EndPlaying();
            _character.animator.SetBool(WaitHash, true);
        }

        public void LifeContinued()
        {
            _health.Reset();
            // A continued life starts with no power-ups, since each one is ended and destroyed.
            _abilities.CleanPowerUps();
            StartPlaying();
            StartCoroutine(DoContinueInvincible());
        }

        public void StartPlaying()
        {
            _character.SetColliderEnabled(true);
            _touchHandler.enabled = true;
            _shooting.ReloadBullet();
            _abilities.Reload();
            _character.animator.SetBool(WaitHash, false);
        }

        public void EndPlaying()
        {
            _character.SetColliderEnabled(false);
            _touchHandler.enabled = false;
        }

        private IEnumerator DoContinueInvincible()
        {
            _character.characterCollider.invincible = true;
            _character.blink.enabled = true;
            yield return new WaitForSeconds(_invincibleTime);
            _character.blink.enabled = false;

            // After the grace period invincibility follows the session's shield flag and is not
            // simply turned off.
            _character.characterCollider.invincible = SessionStats.instance.shield;
        }

        public void OnCharacterReloaded()
        {
            // Passes references from the freshly loaded character to health, movement and shooting
            // so they stop using the old instance.
            _health.SetAnimator(_character.animator);
            _movement.Setup(_character.firePoint);
            _shooting.SetupCharacter(_character);
        }
    }
}
