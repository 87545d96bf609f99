/*
 * Tracks the player's hit points and raises onDied once when they run out, setting the animator's
 * Dead flag if one is assigned. Reset restores originalHp and clears the flag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorraVex
{
    public class PlayerHealth : MonoBehaviour
    {
        private static readonly int DeadHash = Animator.StringToHash("Dead");

        /// <summary>
        /// With the default of 1, the first enemy hit kills the player.
        /// </summary>
        public int originalHp = 1;

        private int _hp = 1;
        private bool _alive = true;
        private Animator _animator;

        public UnityEvent onDied;

        public void Reset()
        {
            _hp = originalHp;
            _alive = true;

            if (_animator)
            {
                _animator.SetBool(DeadHash, false);
            }
        }

        public void HitEnemy()
        {
            // Keeps going below zero on further hits, but the _alive check lets Die run only once
            // per life.
            _hp--;
            if (_hp <= 0 && _alive)
            {
                Die();
            }
        }

        /// <summary>
        /// Public callers skip the _alive check, so calling it directly always invokes onDied.
        /// </summary>
        public void Die()
        {
            _alive = false;

            if (_animator)
            {
                _animator.SetBool(DeadHash, true);
            }
            onDied.Invoke();
        }

        public void SetAnimator(Animator animator)
        {
            _animator = animator;
        }
    }
}
