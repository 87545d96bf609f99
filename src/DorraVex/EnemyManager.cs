/*
 * Spawns, tracks and removes every enemy of a level. Start must set _gameplay and ResetForNewLevel
 * must load the level before Resume, because Tick and the shuffle queues read both. While running,
 * Tick spawns an enemy when a random timer runs out or too few size-1 equivalents are alive, and
 * may then add a power-up container. Kills arrive through the static EnemyValue.onValueHitZero
 * event in KillEnemy. KillEnemy splits larger enemies into two smaller ones, counts size-1 kills,
 * drops gems, and invokes onAllEnemiesKilled when the level's goal is met. The aliveEnemies list
 * is the shared record that spawning, counting, killing and cleanup all read and change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DorraVex
{
    public class EnemyManager : MonoBehaviour
    {
        [SerializeField] private GemSpawner gemSpawner;
        [SerializeField] private PowerUpItemSpawner powerUpItemSpawner;

        /// <summary>
        /// SpawnEnemy and SpawnBoss add to this list, including split halves, boss children and the
        /// power-up container. KillEnemy removes an entry and the cleanup methods clear it; its
        /// Items list is read directly.
        /// </summary>
        [SerializeField] private EnemyList aliveEnemies;
        [SerializeField] private UnityEvent onAllEnemiesKilled;

        /// <summary>
        /// minX and maxX are truncated to whole numbers in RandomSpawnPosition, so fresh spawns
        /// only appear at integer x positions.
        /// </summary>
        [SerializeField] private float minX = -2.0f;
        [SerializeField] private float maxX = 2.0f;
        [SerializeField] private float startY = 6.0f;

        private bool _running;
        private EnemyLayer _enemyLayer;

        private Gameplay _gameplay;
        private LevelStats _currentLevel;

        private float _spawnTimer;
        /// <summary>
        /// Both counters reset in ResetForNewLevel. The second one counts in size-1 units, so a
        /// size-3 spawn adds 4 to it and 1 to the first.
        /// </summary>
        private int _spawnedEnemiesTotalCount = 0;
        private int _spawnedSmallEnemiesTotalCount = 0;

        /// <summary>
        /// These queues are built on the first ResetForNewLevel and kept for later levels, because
        /// InitShuffleEnemyInfo only creates them while they are null.
        /// </summary>
        private ShuffleQueue<int> _shuffleQueueEnemySize;
        private ShuffleQueue<float> _shuffleQueueEnemyValueMultipliers;
        private int _weaponTotalLevel;
        private BossController _boss;
        /// <summary>
        /// Set after each normal spawn, so the power-up roll in UpdatePowerUpSpawn happens once per
        /// spawn and not once per frame.
        /// </summary>
        private bool _checkPowerUpSpawn = false;
        /// <summary>
        /// Holds at most one live container. KillEnemy nulls it when that container dies.
        /// </summary>
        private EnemyController _powerUpContainer;

        void Awake()
        {
            _enemyLayer = new EnemyLayer();
            // Empties the list on Awake so CalcSmallestEnemyCount and KillEnemy start with no
            // entries.
            aliveEnemies.Items.Clear();
        }

        void Start()
        {
            _gameplay = Gameplay.current;
        }

        private void OnEnable()
        {
            // Subscribe the OnValueHitZero event.
            EnemyValue.onValueHitZero += KillEnemy;
        }

        private void OnDisable()
        {
            // Unsubscribe the OnValueHitZero event.
            EnemyValue.onValueHitZero -= KillEnemy;
        }

        void Update()
        {
            if (_running)
            {
                Tick();
            }
        }

        public void CleanUp()
        {
            CleanUpEnemies();
            gemSpawner.CleanUp();
            powerUpItemSpawner.CleanUp();
        }

        private void CleanUpEnemies()
        {
            List<EnemyController> enemies = aliveEnemies.Items;
            // To prevent trigger onDisable event, we need to 
            // manually destroy all alive objects.
            for (int i = 0; i < enemies.Count; ++i)
            {
                // Entries whose objects were already destroyed compare equal to null through
                // Unity's overloaded equality, so they are skipped.
                if (enemies[i] != null)
                {
                    Destroy(enemies[i].gameObject);
                }
            }
            enemies.Clear();
        }

        /// <summary>
        /// Must run before Resume at the start of each level. It reloads the level stats and zeroes
        /// the per-level counters that the spawn rules read.
        /// </summary>
        public void ResetForNewLevel()
        {
            _currentLevel = SessionStats.instance.currentLevel;
            _boss = null;
            _spawnTimer = 0;
            _spawnedEnemiesTotalCount = 0;
            _spawnedSmallEnemiesTotalCount = 0;
            _checkPowerUpSpawn = false;
            _powerUpContainer = null;
            // This total is the base of the minimum enemy value in CalculateNextEnemyValue, for
            // example fire rate level 8 plus fire power level 12 gives 20.
            _weaponTotalLevel = WeaponProfile.instance.fireRateLevel + WeaponProfile.instance.firePowerLevel;
            InitShuffleEnemyInfo();
            gemSpawner.Reset();
        }

        public void Resume()
        {
            _running = true;
        }

        public void Pause()
        {
            _running = false;
        }

        void Tick()
        {
            // Update enemy spawn timer
            _spawnTimer -= Time.deltaTime;

            // Spawn a new enemy if timer elapsed or too few enemies on map
            var minSmallestCount = CalcSmallestEnemyCount();

            // With minNumberOfEnemies 3 and 2 units alive, a spawn is attempted even while the
            // timer is still positive. At maxNumberOfEnemies or more, the timer is not reset, so
            // the spawn fires on the first frame the count falls. The timer is also reset when
            // SpawnEnemy spawns nothing, for example in the first half second or while the boss
            // exists.
            if (_spawnTimer <= 0 || minSmallestCount < _currentLevel.minNumberOfEnemies)
            {
                if (minSmallestCount < _currentLevel.maxNumberOfEnemies)
                {
                    // Spawn the enemy
                    SpawnEnemy();

                    // Update spawn timer
                    _spawnTimer = UnityEngine.Random.Range(_gameplay.minSpawnEnemyTime, _gameplay.maxSpawnEnemyTime);
                }
            }

            UpdatePowerUpSpawn(minSmallestCount);
        }

        // "Smallest count" means all enemies grouped into size 1 enemies.
        private int CalcSmallestEnemyCount()
        {
            // A size-n enemy counts as 2^(n-1). Two size-2 enemies and one size-3 enemy give 2 + 2
            // + 4 = 8.
            var clusteredCount = 0;
            List<EnemyController> enemies = aliveEnemies.Items;
            for (var i = 0; i < enemies.Count; ++i)
            {
                clusteredCount += EnemyUtil.CalcContainedEnemiesForSize(enemies[i].size);
            }
            return clusteredCount;
        }

        void SpawnEnemy()
        {
            if (_currentLevel.timeInLevel > 0.5f) // Do not spawn too early.
            {
                if (_currentLevel.IsBossLevel())
                {
                    // KillEnemy never clears _boss, so a boss level spawns one boss until the next
                    // ResetForNewLevel.
                    if (_boss == null)
                    {
                        SpawnBoss();
                    }
                }
                else
                {
                    SpawnNormalEnemy();
                }
            }
        }

        void SpawnNormalEnemy()
        {
            // Spawning stops once the spawned units reach the level's goal. This is the same goal
            // that KillEnemy compares against smallEnemiesKilledCount.
            if (_spawnedSmallEnemiesTotalCount < _currentLevel.smallEnemiesNeededCount)
            {
                var nextSize = CalcNextEnemySize();
                // If the layer has no free depth for this size, nothing spawns; Tick still resets
                // the timer.
                if (!_enemyLayer.HasEmptyDepth(nextSize))
                {
                    return;
                }

                var count = EnemyUtil.CalcContainedEnemiesForSize(nextSize);
                var value = CalculateNextEnemyValue(count);

                var skin = RandomEnemySkin();
                var pos = RandomSpawnPosition();

                var enemy = SpawnEnemy(value, nextSize, pos, skin);
                _enemyLayer.InsertEnemy(enemy.gameObject, nextSize);

                _spawnedSmallEnemiesTotalCount += count;
                _spawnedEnemiesTotalCount++;

                _checkPowerUpSpawn = true;
            }
        }

        GameObject RandomEnemySkin()
        {
            List<GameObject> skins = Theme.current.enemySkins;
            return skins[UnityEngine.Random.Range(0, skins.Count)];
        }

        /// <summary>
        /// The first enemy of a level starts at size 2; later ones draw from the shuffle queue. The
        /// size then shrinks until its units fit the remainder. Example: 10 needed and 7 spawned
        /// leave 3, so a drawn size 3 (4 units) becomes size 2 (2 units).
        /// </summary>
        int CalcNextEnemySize()
        {
            var size = 2;
            if (_spawnedEnemiesTotalCount != 0)
            {
                size = _shuffleQueueEnemySize.GetNext();
            }

            // CHeck the maximum rule.
            var remainSmallEnemies = _currentLevel.smallEnemiesNeededCount - _spawnedSmallEnemiesTotalCount;
            while (EnemyUtil.CalcContainedEnemiesForSize(size) > remainSmallEnemies)
            {
                size--;
            }

            // Keeps the size at least 1.
            size = Mathf.Max(size, 1);
            return size;
        }

        int CalculateBossValue()
        {
            // Lerp clamps its fraction, so scale runs from 15 at level 0 to 45 at level 150 and
            // stays 45 beyond. Example: level 75 gives 30, and with firePower 2 and 5 bullets per
            // second the boss gets 300.
            var scale = Mathf.Lerp(15, 45, _currentLevel.levelNumber / 150.0f);
            _currentLevel.InitBossHitPoints(
                (int)(_currentLevel.firePower * _currentLevel.bulletsPerSecond * scale)
            );
            return _currentLevel.bossHitPoints;
        }

        /// <summary>
        /// The result is a random number above levelNumber, bounded by score, level, fire power and
        /// the level's maxEnemyValue. Example: level 4, score 100, multiplier 1.5, spawn count 1
        /// and minimum 2 give max 210. With firePower 2 that becomes 420, and the value is drawn
        /// from [4, 420).
        /// </summary>
        int CalculateNextEnemyValue(int smallEnemyCount)
        {
            var minValue = _weaponTotalLevel;
            // Lerp's fraction reaches 1 after five spawns, so the minimum ramps from 10% to 100%
            // of the weapon total. Example: a total of 20 gives 2 for the first enemy and 20 from
            // the sixth on.
            minValue = (int)(minValue * Mathf.Lerp(0.1f, 1, _spawnedEnemiesTotalCount / 5.0f));
            minValue = Mathf.Max(2, minValue);

            var multiByLevel = _currentLevel.levelNumber;

            // update random multiplier
            float multiplier = _shuffleQueueEnemyValueMultipliers.GetNext();

            // max calculation
            var maxBase = _currentLevel.scoreInLevel + multiByLevel * 10;
            // Every third spawn (0, 3, 6, ...) quarters the upper base and caps the multiplier at
            // 0.9, which makes a weaker enemy.
            if (_spawnedEnemiesTotalCount % 3 == 0)
            {
                maxBase /= 4;
                maxBase = Math.Max(maxBase, minValue + 1);
                multiplier = Mathf.Min(multiplier, 0.9f);
            }
            var max = (int)(maxBase * multiplier);

            max = Mathf.Max(minValue, max);
            max = (int)(max * _currentLevel.firePower);

            // Keeps max above levelNumber so the integer Random.Range below, whose upper end is
            // exclusive, has at least one value.
            if (multiByLevel >= max)
            {
                max = multiByLevel + 1;
            }

            var value = 0;
            // SpawnEnemy only runs after 0.5 s, so this fixed value applies to spawns between 0.5
            // s and 1 s into the level.
            if (_currentLevel.timeInLevel <= 1)
            {
                value = multiByLevel;
            }
            else
            {
                // Up to ten draws are tried to land at or under maxEnemyValue. If all miss, the
                // last draw is clamped to twice that limit.
                for (var i = 0; i < 10; ++i)
                {
                    value = UnityEngine.Random.Range(multiByLevel, max);
                    if (value <= _currentLevel.maxEnemyValue)
                    {
                        break;
                    }
                }
                value = (int)Mathf.Min(value, _currentLevel.maxEnemyValue * 2f);
            }

            // The spawn that completes the level's goal is quartered, with a minimum of 1. For
            // example, 40 becomes 10.
            if (_spawnedSmallEnemiesTotalCount + smallEnemyCount >= _currentLevel.smallEnemiesNeededCount)
            {
                value /= 4;
                value = Mathf.Max(value, 1);
            }

            return value;
        }

        private void InitShuffleEnemyInfo()
        {
            if (_shuffleQueueEnemySize == null)
            {
                _shuffleQueueEnemySize = new ShuffleQueue<int>();

                // The value and count arrays are parallel: enemySizeValues[i] is added
                // enemySizeCounts[i] times, so the counts array must be at least as long.
                for (var i = 0; i < _gameplay.enemySizeValues.Length; ++i)
                {
                    _shuffleQueueEnemySize.Add(
                       element: _gameplay.enemySizeValues[i],
                       count: _gameplay.enemySizeCounts[i]);
                }
            }

            if (_shuffleQueueEnemyValueMultipliers == null)
            {
                _shuffleQueueEnemyValueMultipliers = new ShuffleQueue<float>();

                for (int i = 0; i < _gameplay.enemyValueMultipliers.Length; ++i)
                {
                    _shuffleQueueEnemyValueMultipliers.Add(
                        element: _gameplay.enemyValueMultipliers[i],
                        count: _gameplay.enemyValueMultiplierCounts[i]);
                }
            }
        }

        /// <summary>
        /// Every spawn made through here is added to aliveEnemies. A value of zero or below is
        /// stored as 1. enemySpeeds is indexed by size - 1, so it needs an entry for every size
        /// used.
        /// </summary>
        EnemyController SpawnEnemy(long value, int size, Vector3 pos, GameObject skin)
        {
            GameObject enemy = Instantiate(
                original: Theme.current.enemyPrefab,
                position: pos,
                rotation: Quaternion.identity);

            EnemyController enemyController = enemy.GetComponent<EnemyController>();
            enemyController.ApplySize(size);
            enemyController.value.originalValue = value <= 0 ? 1 : value;
            enemyController.skin.Init(skin, false);
            enemy.name = skin.name;

            enemyController.movement.InitSpeed(_gameplay.enemySpeeds[size - 1]);
            aliveEnemies.Add(enemyController);
            return enemyController;
        }

        /// <summary>
        /// Handles the zero-value event. A size above 1 splits into two halves; a size-1 enemy
        /// counts as a kill, may drop gems, and may end the level. Both guards log and return
        /// without destroying the object.
        /// </summary>
        void KillEnemy(GameObject enemyObject)
        {
            EnemyController controller = enemyObject.GetComponent<EnemyController>();
            if (controller == null)
            {
                // We want to log the call stack of the invalid calling in the error log.
                Debug.LogError("Failed to get the enemy controller! " + enemyObject.name);
                return;
            }

            List<EnemyController> enemies = aliveEnemies.Items;
            if (!enemies.Contains(controller))
            {
                // We want to log the call stack of the invalid calling in the error log.
                Debug.LogError("Enemy not found in alive enemy list! " + enemyObject.name);
                return;
            }

            // Removed before the split so the list and the quota checks below no longer see the
            // dying enemy.
            enemies.Remove(controller);

            var pos = controller.transform.position;
            var size = controller.size;

            if (size > 1)
            {
                Split(enemyObject, controller, size);
            }
            else
            {
                // Boss children and the container have isNormal false, so they never count toward
                // the level goal.
                if (controller.isNormal)
                {
                    _currentLevel.smallEnemiesKilledCount++;
                }
                if (controller == _boss)
                {
                    PlayData.instance.bossKilledTotal++;
                }
                else if (controller != _powerUpContainer)
                {
                    PlayData.instance.enemyKilledTotal++;
                }

                if (_gameplay.gemsEnabled)
                {
                    if (controller == _boss)
                    {
                        gemSpawner.SpawnPowerUpGems(pos, false);
                    }
                    else if (controller != _powerUpContainer)
                    {
                        gemSpawner.TrySpawnGems(pos);
                    }
                }

                if (!_currentLevel.IsBossLevel())
                {
                    // this is the kills all enemies & go battle requirement of a normal level.
                    if (_currentLevel.smallEnemiesKilledCount >= _currentLevel.smallEnemiesNeededCount)
                    {
                        // have to make sure there is no normal enemy left.
                        if (!enemies.Exists(delegate(EnemyController x) { return x.isNormal; })) 
                        {
                            CleanUpEnemies();
                            onAllEnemiesKilled.Invoke();
                        }
                    }
                }
                else
                {
                    // this is the go battle requirement of a boss level.
                    if (controller == _boss)
                    {
                        // The boss was already removed from the list above, so CleanUpBossChildren
                        // destroys only what remains, and the boss object itself is destroyed at
                        // the end of this method.
                        _boss.value.onValueChanged -= _currentLevel.OnBossValueChanged;
                        CleanUpBossChildren();
                        onAllEnemiesKilled.Invoke();
                    }
                }
            }

            // The container is spawned at size 1, so it reaches this point through the branch
            // above, and its death drops a power-up item.
            if (_powerUpContainer == controller)
            {
                _powerUpContainer = null;
                powerUpItemSpawner.TrySpawnPowerUp(pos);
            }

            PlayDieVFX(pos);

            Destroy(enemyObject);
        }

        void PlayDieVFX(Vector3 positionKilled)
        {
            var vfx = EnemyDieVFX.GetDieVFX();

            vfx.transform.position = positionKilled;
            vfx.SetActive(true);
        }

        /// <summary>
        /// Both halves start 0.5 to either side, clamped to the fixed range -2..2. Each half gets
        /// the parent's value halved with integer division (7 gives 3), a minimum of 1, the
        /// parent's skin, normal flag and velocity, and launch angles of +15 and -15.
        /// </summary>
        void Split(GameObject parent, EnemyController enemy, int size)
        {
            size--;

            // Calc new positions

            Rigidbody2D rb = parent.GetComponent<Rigidbody2D>();

            Vector3 pos1 = rb.transform.position;
            Vector3 pos2 = pos1;
            pos1.x = Math.Max(pos1.x - 0.5f, -2);
            pos2.x = Math.Min(pos2.x + 0.5f, 2);

            long newValue = Math.Max(enemy.value.originalValue / 2, 1);
            SplitOneAndNegativeVelocityZ(newValue, size, pos1, enemy.skin.skinPrefab, 15, rb.velocity, enemy.isNormal);
            SplitOneAndNegativeVelocityZ(newValue, size, pos2, enemy.skin.skinPrefab, -15, rb.velocity, enemy.isNormal);
        }

        void SplitOneAndNegativeVelocityZ(
            long value, int size, Vector3 pos, GameObject skin, float angle, Vector2 velocity, bool isNormal)
        {
            // Unlike SpawnNormalEnemy, a full depth list only logs a warning; the half is still
            // spawned and inserted.
            if (!_enemyLayer.HasEmptyDepth(size))
            {
                Debug.LogWarning("depth list is full, " + size);
            }

            EnemyController controller = SpawnEnemy(value, size, pos, skin);
            controller.isNormal = isNormal;
            GameObject enemy = controller.gameObject;

            _enemyLayer.InsertEnemy(enemy, size);

            // InitForSplit divides by the speed that InitSpeed stored during SpawnEnemy just
            // above, so this call must come after it.
            controller.movement.InitForSplit(angle, velocity);
        }

        void SpawnBoss()
        {
            // The boss bypasses SpawnEnemy, so it gets no InitSpeed and no depth slot. It receives
            // SpawnBossChild as the callback it uses to release children.
            var bossObject = Instantiate(Theme.current.bossPrefab);
            BossController boss = bossObject.GetComponent<BossController>();
            boss.InitBoss(_currentLevel, SpawnBossChild);
            boss.ApplySize(1);
            boss.value.originalValue = CalculateBossValue();
            boss.value.onValueChanged += _currentLevel.OnBossValueChanged;
            
            _boss = boss;
            aliveEnemies.Add(_boss);
        }

        void SpawnBossChild(int value, int size, bool fury)
        {
            if (!_enemyLayer.HasEmptyDepth(size))
            {
                Debug.LogWarning("depth list is full, " + size);
            }

            // Children spawn at the boss's position and are marked not normal. InitForBossLevel
            // launches them away from the boss's horizontal direction, which requires the boss's
            // movement to be a BossMovement.
            Vector3 spawnPosition = _boss.transform.position;
            var skin = RandomEnemySkin();
            var child = SpawnEnemy(value, size, spawnPosition, skin);
            child.isNormal = false;
            _enemyLayer.InsertEnemy(child.gameObject, size);

            var movement = _boss.movement as BossMovement;
            child.movement.InitForBossLevel(movement.MoveDirection(), fury);
        }

        /// <summary>
        /// Unlike CleanUpEnemies, this plays the death effect for each remaining enemy, and it does
        /// not skip null entries.
        /// </summary>
        void CleanUpBossChildren()
        {
            List<EnemyController> enemies = aliveEnemies.Items;
            for (int i = 0; i < enemies.Count; i++)
            {
                EnemyController enemy = enemies[i];
                PlayDieVFX(enemy.transform.position);
                Destroy(enemy.gameObject);
            }
            enemies.Clear();
        }

        private Vector3 RandomSpawnPosition()
        {
            int minInt = (int)(minX); // inclusive
            int maxInt = (int)(maxX); // inclusive
            // Random.Range with integers excludes its upper end, hence the + 1. With -2 and 2 the
            // x position is one of -2, -1, 0, 1 or 2.
            return new Vector3(UnityEngine.Random.Range(minInt, maxInt + 1), startY, 0);
        }

        private void UpdatePowerUpSpawn(int smallestCount)
        {
            if (!_checkPowerUpSpawn) { return; }
            _checkPowerUpSpawn = false;
            
            if (!_currentLevel.IsBossLevel() && _currentLevel.levelNumber > 2 && _powerUpContainer == null)
            {
                // Normal levels above level 2 only, with one container at most. The chance is 12%
                // plus the current level attempts, capped at 20%; for example, three attempts give
                // 15%.
                int probability = 12 + PlayData.instance.currentLevelAttempts;
                probability = Mathf.Min(probability, 20); // means max spawn probablity is: 20%
                var spawn = UnityEngine.Random.Range(0, 100) < probability;

                // Note: The spawned enemies must total not much than needed class,
                // so that class can not be completed by the normal killing.
                if (_spawnedSmallEnemiesTotalCount < _currentLevel.smallEnemiesNeededCount && spawn)
                {
                    SpawnPowerUpContainer();
                }
            }
        }

        void SpawnPowerUpContainer()
        {
            // The container's value is bullets per second times fire power times two, with a
            // minimum of 5. It is not inserted into the depth layer and is not counted in the
            // spawned units.
            var scale = (int)(_currentLevel.bulletsPerSecond * _currentLevel.firePower * 2);
            scale = Mathf.Max(5, scale);
            _powerUpContainer = SpawnEnemy(scale, 1, RandomSpawnPosition(), Theme.current.powerUpContainerSkin);
            _powerUpContainer.isNormal = false;
        }
    }
}
