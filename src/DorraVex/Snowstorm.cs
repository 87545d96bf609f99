/*
 * Pet ability that slows enemies and deals damage over time for its duration, showing a snow
 * effect and a wand effect while playing. StartEffect attaches one speed debuff, plus one damage
 * debuff per whole second of duration, to enemies through BuffHelper, keeping the returned
 * handles. EndEffect detaches them all and removes the effects. OnDisable and OnEnable hide the
 * effects and restore them only while playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorraVex
{
    // Freezing Wand.
    public class Snowstorm : PetAbility
    {
        [SerializeField]
        private GameObject snowPrefab;
        [SerializeField]
        private GameObject wandVfx;

        private EnemiesBuffInfo _speedBuffInfo;
        private List<EnemiesBuffInfo> _valueBuffInfoList = new List<EnemiesBuffInfo>();

        private GameObject _snow;

        protected override void Awake()
        {
            base.Awake();

            if (wandVfx != null)
            {
                wandVfx.SetActive(false);
            }
        }

        protected override void StartEffect()
        {
            base.StartEffect();

            LevelStats levelStats = SessionStats.instance.currentLevel;
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);

            // The first value is a slow percentage: 30 gives a 0.7 speed multiplier, which is
            // never allowed below the gameplay's time-frozen multiplier.
            float speedMultipler = 1 - CalculatePetAbilityValue1(petInfo, _petDef) / 100;
            speedMultipler = speedMultipler < Gameplay.current.timeFrozenSpeedMultipler ? Gameplay.current.timeFrozenSpeedMultipler : speedMultipler;

            EnemySpeedDebuffParameter speedParam = new EnemySpeedDebuffParameter
            {
                multipler = speedMultipler,
                duration = duration,
                runTime = 0,
                updateSelf = false,
                vfxPrefab = null
            };

            _speedBuffInfo = UnitySingleton<BuffHelper>.instance.AttachToEnemies<EnemySpeedDebuff>(speedParam, true);


            // Total damage over the effect: level shots per second times fire power, scaled by the
            // second value as a percentage, then split per second below.
            int firePower = (int)(levelStats.bulletsPerSecond * levelStats.firePower * CalculatePetAbilityValue2(petInfo, _petDef) / 100);


            // Integer split, e.g. 100 over 3 s gives 33 per tick, with a minimum of 1.
            firePower /= (int)duration;
            firePower = Mathf.Max(firePower, 1);

            // One debuff per whole second, with delays 0, 1, 2 and so on; a 3.5 s duration gives
            // three ticks.
            for (int i = 0, time = (int)duration; i < time; ++i)
            {
                EnemyValueDebuffParameter valueParam = new EnemyValueDebuffParameter
                {
                    delay = i,
                    firePower = firePower
                };

                EnemiesBuffInfo valueBuffInfo = UnitySingleton<BuffHelper>.instance.AttachToEnemies<EnemyValueDebuff>(valueParam, false);

                _valueBuffInfoList.Add(valueBuffInfo);
            }

            if (snowPrefab != null)
            {
                _snow = Instantiate(snowPrefab);
            }

            if (wandVfx != null)
            {
                wandVfx.SetActive(true);
            }
        }

        private void OnDisable()
        {
            if (_snow != null)
            {
                _snow.SetActive(false);
            }

            if (wandVfx != null)
            {
                wandVfx.SetActive(false);
            }
        }

        private void OnEnable()
        {
            // The effects are only brought back when re-enabled during Playing.
            if (_state == State_E.Waiting)
            {
                return;
            }

            if (_snow != null)
            {
                _snow.SetActive(true);
            }

            if (wandVfx != null)
            {
                wandVfx.SetActive(true);
            }
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            UnitySingleton<BuffHelper>.instance.DetachFromEnemies<EnemySpeedDebuff>(_speedBuffInfo);

            foreach(EnemiesBuffInfo valueBuffInfo in _valueBuffInfoList)
            {
                UnitySingleton<BuffHelper>.instance.DetachFromEnemies<EnemyValueDebuff>(valueBuffInfo);
            }

            // Cleared so the next activation's handles do not mix with ones already detached.
            _valueBuffInfoList.Clear();

            if(_snow != null)
            {
                // A new snow instance is created on each activation, so it is destroyed here
                // rather than hidden.
                Destroy(_snow);
            }

            if (wandVfx != null)
            {
                wandVfx.SetActive(false);
            }
        }
    }
}
