/*
 * Pet ability that spawns a vortex effect and, on each frame while playing, pulls nearby non-boss
 * enemies into it. Any enemy whose collider circle overlaps the vortex radius has its movement
 * stopped and gets an AttractByBlackHole component aimed at the vortex. Radius and duration come
 * from the pet's ability values before the base start runs. EndEffect restores each caught enemy's
 * movement, removes its attractor and destroys the vortex.
 */
using Fancy;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    // Vortex.

    public class BlackHole : PetAbility
    {
        [SerializeField]
        private float _initialRadius = 1.5f;
        [SerializeField]
        private GameObject _blackHolePrefab;
        [SerializeField]
        private EnemyList aliveEnemies;

        /// <summary>
        /// Enemies already caught in this activation; checked so no enemy is caught twice, and used
        /// by EndEffect to release them.
        /// </summary>
        private List<EnemyController> _hitedEnemies = new List<EnemyController>();
        /// <summary>
        /// Scratch list: new catches are collected during the scan, handled in one pass, merged
        /// into _hitedEnemies and then cleared.
        /// </summary>
        private List<EnemyController> _newHitEnemies = new List<EnemyController>();

        private GameObject _blackHole;

        private float _radius;

        protected override void StartEffect()
        {
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);
            // The first value is treated as a diameter and halved to get the radius.
            _radius = CalculatePetAbilityValue1(petInfo, _petDef) / 2;
            // Duration is set before base.StartEffect so the base Playing timer and the particles
            // both use this value.
            duration = CalculatePetAbilityValue2(petInfo, _petDef);

            base.StartEffect();

            SpawnBlackHole();
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            foreach (EnemyController enemy in _hitedEnemies)
            {
                if (enemy != null)
                {
                    enemy.movement.Resume();
                    enemy.movement.enabled = true;

                    AttractByBlackHole attracter = enemy.GetComponent<AttractByBlackHole>();
                    if (attracter != null)
                    {
                        Destroy(attracter);
                    }
                }
            }

            _hitedEnemies.Clear();

            if (_blackHole != null)
            {
                Destroy(_blackHole);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (_state != State_E.Playing)
            {
                return;
            }

            HitEnemies();
        }

        #region Monobehaviours
        private void OnDisable()
        {
            if (_blackHole != null)
            {
                _blackHole.SetActive(false);
            }
        }

        private void OnEnable()
        {
            // The vortex is not shown again while waiting for the cooldown.
            if (_state == State_E.Waiting)
            {
                return;
            }

            if (_blackHole != null)
            {
                _blackHole.SetActive(true);
            }
        }
        #endregion

        private void SpawnBlackHole()
        {
            _blackHole = Instantiate(_blackHolePrefab);
            // The vortex is activated only after its particle size and duration are set, so
            // playback starts with them.
            _blackHole.SetActive(false);

            var chilren = _blackHole.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem partiSystem in chilren)
            {
                var main = partiSystem.main;
                // Particles scale with the radius relative to the prefab's authored radius, e.g.
                // radius 3 with the default 1.5 doubles the start size.
                main.startSizeMultiplier *= (_radius / _initialRadius);
                main.duration = duration;
            }

            _blackHole.SetActive(true);
        }

        private void HitEnemies()
        {
            ///Find enemies.
            foreach (EnemyController enemy in aliveEnemies.Items)
            {
                if(enemy.GetComponent<BossMovement>() != null)
                {
                    continue;
                }

                if (_hitedEnemies.Contains(enemy))
                {
                    continue;
                }

                Vector3 p1 = enemy.transform.position;
                p1.z = 0;

                Vector3 p2 = _blackHole.transform.position;
                p2.z = 0;

                // The enemy radius is its child collider radius times its X scale; contact means
                // the centre distance is below the sum of both radii, ignoring Z.
                float r = enemy.GetComponentInChildren<CircleCollider2D>().radius * enemy.transform.localScale.x;

                float distance = Vector3.Distance(p1, p2);
                if (distance < _radius + r)
                {
                    _newHitEnemies.Add(enemy);
                }
            }

            /// Attach scripts.
            foreach (EnemyController enemy in _newHitEnemies)
            {
                enemy.movement.enabled = false;
                enemy.movement.Stop();
                enemy.gameObject.AddComponent<AttractByBlackHole>().SetTarget(_blackHole.transform);
            }

            _hitedEnemies.AddRange(_newHitEnemies);
            _newHitEnemies.Clear();
        }
    }
}
