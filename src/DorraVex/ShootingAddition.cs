/*
 * Pet ability that, while playing, attaches a fire-rate buff and a fire-power buff to the player
 * for the effect duration and parents a visual effect to the player. The two ability values are
 * percentages turned into multipliers, e.g. 150 becomes 1.5. EndEffect ends both stored buffs and
 * destroys the effect.
 */
using UnityEngine;

namespace DorraVex
{
    // Speed Bottle.
    public class ShootingAddition : PetAbility
    {
        [SerializeField]
        private GameObject _playerVfxPrefab;
        private BaseBuff _fireRateBuff;
        private BaseBuff _firePowerBuff;

        private GameObject _additionVfx;

        protected override void StartEffect()
        {
            base.StartEffect();

            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);

            float fireRateMultipler = CalculatePetAbilityValue1(petInfo, _petDef) / 100;
            BaseBuffParameter param1 = new BaseBuffParameter
            {
                duration = duration,
                multipler = fireRateMultipler
            };
            // The returned buffs are kept so EndEffect can end them together with the ability.
            _fireRateBuff = UnitySingleton<BuffHelper>.instance.Attach<PlayerFireRateBuff>(_player.gameObject, param1);


            float firePowerMuitipler = CalculatePetAbilityValue2(petInfo, _petDef) / 100;
            BaseBuffParameter param2 = new BaseBuffParameter
            {
                duration = duration,
                multipler = firePowerMuitipler
            };
            _firePowerBuff = UnitySingleton<BuffHelper>.instance.Attach<PlayerFirePowerBuff>(_player.gameObject, param2);


            // The effect is parented without keeping its world position, so it sits at the
            // prefab's local offset from the player.
            _additionVfx = Instantiate(_playerVfxPrefab, _player.transform, false);
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            if (_fireRateBuff != null)
            {
                _fireRateBuff.EndEffect();
            }

            if (_firePowerBuff != null)
            {
                _firePowerBuff.EndEffect();
            }

            if(_additionVfx != null)
            {
                Destroy(_additionVfx);
            }
        }
    }
}
