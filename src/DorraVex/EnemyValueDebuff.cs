/*
 * Delivers delayed damage. Each StartEffect schedules one hit of firePower on this enemy's
 * EnemyValue at Time.time plus delay, and several hits can wait at once. Update fires every hit
 * that is due and then removes them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    public class EnemyValueDebuffParameter : BaseBuffParameter
    {
        public float firePower;
        public float delay;
        public float timer; 
        public bool done;
    }

    public class EnemyValueDebuff : BaseBuff
    {
        private List<EnemyValueDebuffParameter> _valueDebuffParams = new List<EnemyValueDebuffParameter>();
        private EnemyValue _enemy;

        public override void StartEffect(object parameter)
        {
            base.StartEffect(parameter);
            var param = parameter as EnemyValueDebuffParameter;
            param.timer = Time.time + param.delay;
            _valueDebuffParams.Add(param);

            if (_enemy == null)
            {
                _enemy = GetComponent<EnemyValue>();
            }
        }

        public override void EndEffect()
        {
            base.EndEffect();
        }

        protected override void Update()
        {
            if (_valueDebuffParams.Count == 0)
            {
                EndEffect();
            }

            bool anyDone = false;
            foreach (var param in _valueDebuffParams)
            {
                if (param.timer <= Time.time)
                {
                    anyDone = true;
                    param.done = true;
                    // firePower is truncated to int, so 12.7 deals 12.
                    _enemy.OnHit((int)param.firePower);
                }
            }

            if (anyDone) {
                // Removal waits until after the loop because a list cannot change while foreach
                // walks it.
                _valueDebuffParams.RemoveAll(x => x.done);
            }
        }
    }
}
