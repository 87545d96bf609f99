using System;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// The boss of a boss level: while the level runs it throws out a child enemy every
    /// _spawnInterval seconds, and once it has lost _furyProgress of its hit points it and its
    /// children go into fury.
    /// </summary>
    public class BossController : EnemyController
    {
        [SerializeField] private float _spawnInterval = 3f;
        [SerializeField] private float _furyProgress = 0.5f;

        private LevelStats _level;
        private Action<int, int, bool> _spawnChild;
        private float _spawnTimer;

        public void InitBoss(LevelStats level, Action<int, int, bool> spawnChild)
        {
            _level = level;
            _spawnChild = spawnChild;
        }

        private void Update()
        {
            // No children while the enemies are frozen or once the level is won or lost.
            if (SessionStats.instance.enemyPaused || !SessionStats.instance.IsLevelOngoing())
            {
                return;
            }

            bool fury = _level.progressBoss >= _furyProgress;
            if (fury)
            {
                movement.StartFury();
            }

            _spawnTimer += Time.deltaTime;
            if (_spawnTimer >= _spawnInterval)
            {
                _spawnTimer = 0;
                // A child of size 1 or 2 is worth about a second of the player's fire per size-1
                // part, e.g. 4 shots a second at power 2 give a size-2 child 16.
                int size = UnityEngine.Random.Range(1, 3);
                int value = Mathf.Max(1, (int)(_level.bulletsPerSecond * _level.firePower) * EnemyUtil.CalcContainedEnemiesForSize(size));
                _spawnChild(value, size, fury);
            }
        }
    }
}
