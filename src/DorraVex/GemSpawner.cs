using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Pays gem income as pooled gems. Income accrues at gemSpeed gems per second of level time,
    /// times gemMultiplier, and each kill drops what has accrued since the last drop; a burst is
    /// worth gemMultiplierTimer seconds of income. Amounts are split into the biggest gems first.
    /// </summary>
    public class GemSpawner : UnitySingleton<GemSpawner>
    {
        [SerializeField] private GameObject _gemPrefab;
        [SerializeField] private GameObject _gemDummyPrefab;
        /// <summary>
        /// In rising value order, the first worth 1 so that any amount can be paid.
        /// </summary>
        [SerializeField] private GemInfo[] _gemInfos;

        private int _gemsPaid;

        protected override void Awake()
        {
            base.Awake();
            if (instance != this)
            {
                return;
            }
            Gem.Init(_gemPrefab);
            GemDummy.Init(_gemDummyPrefab);
        }

        public void CleanUp()
        {
            Gem.Reset();
        }

        public void Reset()
        {
            CleanUp();
            _gemsPaid = 0;
        }

        /// <summary>
        /// Drops nothing until a whole gem has accrued; e.g. at 1.2 gems a second, a kill 5
        /// seconds into the level drops 6.
        /// </summary>
        public void TrySpawnGems(Vector3 position)
        {
            SessionStats session = SessionStats.instance;
            int gemsEarned = (int)(session.currentLevel.timeInLevel * session.gemSpeed * session.gemMultiplier);
            SpawnGems(position, gemsEarned - _gemsPaid, true);
            _gemsPaid = gemsEarned;
        }

        /// <summary>
        /// Without drop the gems are collected at once, as for the boss, whose death ends the level
        /// before the player could pick anything up.
        /// </summary>
        public void SpawnPowerUpGems(Vector3 position, bool drop)
        {
            SessionStats session = SessionStats.instance;
            SpawnGems(position, (int)(session.gemSpeed * session.gemMultiplier * session.gemMultiplierTimer), drop);
        }

        private void SpawnGems(Vector3 position, int amount, bool drop)
        {
            for (int i = _gemInfos.Length - 1; i >= 0; i--)
            {
                for (; amount >= _gemInfos[i].value; amount -= _gemInfos[i].value)
                {
                    GameObject gemObject = Gem.GetGem();
                    Gem gem = gemObject.GetComponent<Gem>();
                    gem.Reset(position, _gemInfos[i]);
                    gemObject.SetActive(true);
                    if (!drop)
                    {
                        gem.DoCollectedByPlayer();
                    }
                }
            }
        }
    }
}
