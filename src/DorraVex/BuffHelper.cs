/*
 * Attaches buff components to single objects or to every living enemy. Enemy-wide effects are kept
 * as type and parameter records, and each enemy that raises onEnemyMovementAwake while a record
 * exists gets the same effect. All those enemies share one parameter object. Advancing it in
 * Update therefore advances a speed debuff's running time on every enemy at once, and late spawns
 * get only the time that is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class EnemiesBuffInfo
    {
        public Type type;
        public object parameter;
        public bool excludeBoss;
    }

    public class BuffHelper : PersistentSingleton<BuffHelper>
    {
        private List<EnemiesBuffInfo> _enemiesBuffInfos = new List<EnemiesBuffInfo>();

        [SerializeField]
        private EnemyList aliveEnemies;

        private void OnEnable()
        {
            EnemyMovement.onEnemyMovementAwake += MonitorNewEnemy;
        }

        private void OnDisable()
        {
            EnemyMovement.onEnemyMovementAwake -= MonitorNewEnemy;
        }

        private void Update()
        {
            foreach (var item in _enemiesBuffInfos)
            {                
                var p = item.parameter as EnemySpeedDebuffParameter;
                if (p != null) {
                    p.runTime += Time.deltaTime;
                }
            }
        }

        public T Attach<T>(GameObject root, object parameter) where T : BaseBuff
        {            
            return AttachByType(typeof(T), root, parameter) as T;
        }

        private BaseBuff AttachByType(Type t, GameObject root, object parameter)
        {
            // Swaps the suffix to name the opposite effect: "DorraVex.PlayerFirePowerBuff" becomes
            // "DorraVex.PlayerFirePowerDebuff", and "DorraVex.EnemySpeedDebuff", which ends in
            // lowercase "buff", becomes "DorraVex.EnemySpeedBuff".
            var debuffTypeStr = t.ToString();
            if (debuffTypeStr.EndsWith("Buff"))
            {
                debuffTypeStr = debuffTypeStr.Replace("Buff", "Debuff");
            }
            else
            {
                debuffTypeStr = debuffTypeStr.Replace("Debuff", "Buff");
            }

            var oppositeDebuff = root.GetComponent(debuffTypeStr) as BaseBuff;
            if (oppositeDebuff != null)
            {
                oppositeDebuff.EndEffect();
            }

            // An existing component of the same type is reused, so a repeat attach calls
            // StartEffect on it again and stacking is left to that component.
            var debuff = root.GetComponent(t) as BaseBuff;
            if (debuff == null)
            {
                debuff = root.AddComponent(t) as BaseBuff;
            }

            debuff.StartEffect(parameter);
            return debuff;
        }

        public void Detach<T>(GameObject root) where T : BaseBuff
        {
            var debuff = root.GetComponent<T>();
            if (debuff != null)
            {
                debuff.EndEffect();
            }
        }

        public EnemiesBuffInfo AttachToEnemies<T>(object parameter, bool excludeBoss = false) where T : BaseBuff
        {
            EnemiesBuffInfo info = new EnemiesBuffInfo { type = typeof(T), parameter = parameter, excludeBoss = excludeBoss };
            _enemiesBuffInfos.Add(info);

            for (int i = 0; i < aliveEnemies.Items.Count; i++)
            {
                var isExclude = false;
                if (excludeBoss)
                {
                    // Bosses already alive are skipped when excludeBoss is set.
                    isExclude = aliveEnemies.Items[i].movement is BossMovement;
                }

                if (!isExclude)
                    this.Attach<T>(aliveEnemies.Items[i].gameObject, parameter);
            }

            return info;
        }

        public void DetachFromEnemies<T>(EnemiesBuffInfo info) where T : BaseBuff
        {
            // Only removes the record: new enemies stop receiving the effect and its shared
            // parameter no longer advances in Update, while components already attached keep
            // running.
            _enemiesBuffInfos.Remove(info);
        }

        private void MonitorNewEnemy(GameObject enemy)
        {
            foreach (var item in _enemiesBuffInfos)
            {
                if (item.excludeBoss && enemy.GetComponent<BossMovement>() != null)
                    continue;
                AttachByType(item.type, enemy, item.parameter);
            }
        }
    }
}
