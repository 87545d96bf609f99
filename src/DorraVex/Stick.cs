/*
 * Carries enemies upward with a rising bar. Reset places the bar, sets its width and travel
 * distance and returns how long the trip takes; Update then moves it up and moves each captured
 * enemy by the same step. OnEnemyTriggerEnter captures enemies, stopping their movement and
 * rotation, except those whose movement is a BossMovement. When the distance is reached or the
 * object is disabled, Reach hides the bar, clamps captured enemies to at most _maxY and gives back
 * their movement and rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class Stick : MonoBehaviour
    {
        [SerializeField]
        private float _moveSpeed = 3f;

        /// <summary>
        /// Captured enemies above this height are moved down to it when released.
        /// </summary>
        [SerializeField]
        private float _maxY = 6;

        [SerializeField]
        private Blink _blink;
        /// <summary>
        /// Enemies held by the bar; a movement is added only once.
        /// </summary>
        private List<EnemyMovement> _hitedEnemies = new List<EnemyMovement>();

        private Vector3 _initialPosition;
        private float _maxDistance;

        private void Awake()
        {
            // Stays idle until Reset enables it.
            enabled = false;
            _blink.enabled = false;
        }

        public float Reset(float width, float distance, Vector3 position)
        {
            enabled = true;
            transform.position = position;
            _initialPosition = position;
            Vector3 scale = transform.localScale;
            scale.x = width;
            transform.localScale = scale;
            _maxDistance = distance;
            // e.g. 6 units at 3 units per second gives 2 seconds, which is also returned so the
            // caller can match its duration.
            float reachTime = distance / _moveSpeed;
            StartCoroutine(WaitToBlink(reachTime));
            return reachTime;
        }

        private IEnumerator WaitToBlink(float duration)
        {
            _blink.enabled = false;
            // Blinking covers the last second before the bar reaches its distance.
            yield return new WaitForSeconds(duration - 1);
            _blink.enabled = true;
            yield return new WaitForSeconds(1);
            _blink.enabled = false;
        }

        private void OnDisable()
        {
            // A bar hidden early still releases every captured enemy.
            Reach();
        }

        private void Reach()
        {
            gameObject.SetActive(false);

            foreach (EnemyMovement enemy in _hitedEnemies)
            {
                if (enemy != null)
                {
                    Vector3 position = enemy.transform.position;
                    // Only enemies above _maxY are moved; those below stay where they are.
                    if (position.y - _maxY > 0)
                    {
                        position.y = _maxY;
                        enemy.transform.position = position;
                    }

                    enemy.enabled = true;
                    enemy.Resume();
                    var rotator = enemy.GetComponentInChildren<RotateTransform>();
                    if (rotator != null)
                    {
                        rotator.enabled = true;
                    }
                }
            }

            _hitedEnemies.Clear();
        }

        private void Update()
        {
            // Travel is measured as straight-line distance from the start point, so the bar stops
            // once it has risen _maxDistance.
            if (Vector3.Distance(transform.position, _initialPosition) < _maxDistance)
            {
                Vector3 position = transform.position;
                float movement = Time.deltaTime * _moveSpeed;
                position.y += movement;
                transform.position = position;

                // Destroyed enemies are removed first so the loop below skips them.
                _hitedEnemies.RemoveAll(x => x == null);
                foreach (EnemyMovement hitedMovement in _hitedEnemies)
                {
                    // Each enemy moves by the same step as the bar.
                    position = hitedMovement.transform.position;
                    position.y += movement;
                    hitedMovement.transform.position = position;
                }
            }
            else
            {
                Reach();
            }
        }

        public void OnEnemyTriggerEnter(EnemyController enemy)
        {
            // Boss enemies are never captured.
            if (enemy.movement as BossMovement != null)
            {
                return;
            }

            var rotator = enemy.GetComponentInChildren<RotateTransform>();
            if (rotator != null)
            {
                // The rotator is switched off on every contact, including enemies already
                // captured.
                rotator.enabled = false;
            }

            EnemyMovement movement = enemy.movement;
            if (!_hitedEnemies.Contains(movement))
            {
                _hitedEnemies.Add(movement);
                // Both disabled and stopped, so the enemy is moved only by the bar until Reach
                // releases it.
                movement.enabled = false;
                movement.Stop();

            }
        }
    }
}
