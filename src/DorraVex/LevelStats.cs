/*
 * Holds the tuning values and live counters for one level as a ScriptableObject asset.
 * ResetForNewLevel derives fire rate, fire power, the enemy value budget and the kill target from
 * the Gameplay settings and weapon levels. Tick then widens the enemy count range each frame up to
 * its caps, using the Gameplay reference that ResetForNewLevel stored, so the reset must come
 * first. Setting the kill count or the boss hit points raises onProgressChanged with the matching
 * fraction.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    public class LevelStats : ScriptableObject
    {
        [SerializeField] private LevelResult _levelResult;
        [SerializeField] private int _levelNumber;
        [SerializeField] private bool _isBossLevel;

        [Header("Player")]
        public float bulletsPerSecond;
        public float fireTimer;
        public float firePower;

        [Header("Enemy")]
        public int maxEnemyValue;
        public float minNumberOfEnemies;
        public float maxNumberOfEnemies;
        [SerializeField] private int _smallEnemiesKilledCount;
        public int smallEnemiesNeededCount;

        [Header("Boss")]
        [SerializeField] private int _bossHitPoints;
        public int bossOriginalHitPoints;

        public float timeInLevel;
        public long scoreInLevel;
        public long gemBalance;

        /// <summary>
        /// Static, so it is shared by every LevelStats asset. It carries the kill fraction when the
        /// kill count is set, and the boss damage fraction when boss hit points are set.
        /// </summary>
        public static event Action<float> onProgressChanged;

        private Gameplay gameplay;

        public LevelResult GetLevelResult()
        {
            return _levelResult;
        }

        public void SetLevelResult(LevelResult result)
        {
            _levelResult = result;
        }

        public int levelNumber => _levelNumber;

        public bool IsBossLevel()
        {
            return _isBossLevel;
        }

        public int smallEnemiesKilledCount
        {
            get
            {
                return _smallEnemiesKilledCount;
            }
            set
            {
                _smallEnemiesKilledCount = value;
                onProgressChanged?.Invoke(progress);
            }
        }

        public int bossHitPoints
        {
            get
            {
                return _bossHitPoints;
            }
            set
            {
                _bossHitPoints = value;
                onProgressChanged?.Invoke(progressBoss);
            }
        }

        /// <summary>
        /// The original is set first, so the event raised by the bossHitPoints setter reports 0
        /// rather than a ratio against a stale total.
        /// </summary>
        public void InitBossHitPoints(int hp)
        {
            bossOriginalHitPoints = hp;
            bossHitPoints = hp;
        }

        public float progress
        {
            get
            {
                // Thirteen of 26 kills gives 0.5, and counts above the target give more than 1. A
                // target of 0 gives a non-finite float.
                return _smallEnemiesKilledCount * 1f / smallEnemiesNeededCount;
            }
        }

        public float progressBoss
        {
            get
            {
                // This is the share of the boss's hit points already removed: 100 original with 25
                // left gives 0.75.
                return (bossOriginalHitPoints - _bossHitPoints) * 1f / bossOriginalHitPoints;
            }
        }

        public float progressLeft
        {
            get
            {
                // On a boss level this is the boss health still left; on other levels it is the
                // share of kills still needed.
                return 1f - (_isBossLevel ? progressBoss : progress);
            }
        }

        public void ResetForNewLevel(int levelNumber, Gameplay gameplay, WeaponProfile weaponProfile, IncomeProfile incomeProfile)
        {
            this.gameplay = gameplay;
            _levelNumber = levelNumber;
            _levelResult = LevelResult.Unknown;
            _isBossLevel = IsBossLevel(gameplay, levelNumber);
            timeInLevel = 0;
            scoreInLevel = 0;
            gemBalance = 0;

            // player
            bulletsPerSecond = gameplay.baseBulletsPerSecond + weaponProfile.fireRateLevel;
            // The interval never drops below minFireTimer, so fire-rate levels stop shortening it
            // once 1/rate falls under that floor. For example, base 4 plus level 6 gives 10
            // bullets per second, an interval of 0.1 s.
            fireTimer = 1 / bulletsPerSecond;
            fireTimer = Mathf.Max(fireTimer, gameplay.minFireTimer);
            firePower = gameplay.baseFirePower + weaponProfile.firePowerLevel * gameplay.additionalFirePowerPerLevel;

            // enemy
            smallEnemiesNeededCount = CalcEnemiesNeededForLevel(levelNumber);
            // Set through the property so listeners get 0 progress for the new level; the needed
            // count is assigned just before, so the ratio has its new divisor.
            smallEnemiesKilledCount = 0;
            // The largest enemy value grows with the player's damage output: scale × power per
            // bullet × bullets per second.
            maxEnemyValue = (int)(gameplay.maxEnemyValueScale * firePower * bulletsPerSecond);
            minNumberOfEnemies = gameplay.minNumberOfEnemiesOnStart;
            maxNumberOfEnemies = gameplay.maxNumberOfEnemiesOnStart;
        }

        public void Tick()
        {
            // Each bound rises linearly with time at its own rate and stops at its own cap.
            minNumberOfEnemies += gameplay.minNumberRise * Time.deltaTime;
            minNumberOfEnemies = Mathf.Min(minNumberOfEnemies, gameplay.maxValueOfMinNumber);
            maxNumberOfEnemies += gameplay.maxNumberRise * Time.deltaTime;
            maxNumberOfEnemies = Mathf.Min(maxNumberOfEnemies, gameplay.maxValueOfMaxNumber);

            timeInLevel += Time.deltaTime;
        }

        public long CalcNextEnemyValue()
        {
            // Level state is not used here. The int Range excludes its upper bound, so values run
            // from 10 to 99.
            return UnityEngine.Random.Range(10, 100);
        }

        public void OnBossValueChanged(long value)
        {
            // Narrows the long to int and goes through the property so the progress event fires.
            bossHitPoints = (int)value;
        }

        public static bool IsBossLevel(Gameplay gameplay, int levelNumber)
        {
            // Levels 5, 10, 15 and so on are boss levels, and only while bosses are enabled; level
            // 0 also passes the modulo test.
            return gameplay.bossesEnabled && levelNumber % 5 == 0;
        }

        /// <summary>
        /// The target starts at 20 for level 1 and grows by an increment that keeps shrinking
        /// toward a floor. Both the shrink rate and the floor are larger in the lower bands, so
        /// early levels climb quickly and later ones slowly. The result is scaled by 1.3 and
        /// truncated.
        /// </summary>
        private static int CalcEnemiesNeededForLevel(int levelNumber)
        {
            float step = 20;
            float increase = 2;
            for (int i = 0; i < levelNumber - 1; i++)
            {
                step += increase;
                if (step < 25)
                {
                    increase -= 0.1f;
                    increase = Mathf.Max(increase, 1);
                }
                else if (step < 50)
                {
                    increase -= 0.1f;
                    increase = Mathf.Max(increase, 0.25f);
                }
                else if (step < 75)
                {
                    increase -= 0.025f;
                    increase = Mathf.Max(increase, 0.1f);
                }
                else if (step < 100)
                {
                    increase -= 0.0125f;
                    increase = Mathf.Max(increase, 0.05f);
                }
                else
                {
                    increase -= 0.00625f;
                    increase = Mathf.Max(increase, 0.025f);
                }
            }
            // Level 1 gives (int)(20 × 1.3) = 26, level 2 gives (int)(22 × 1.3) = 28, and level 3
            // gives (int)(23.9 × 1.3) = 31.
            return (int)(step * 1.3f);
        }
    }
}
