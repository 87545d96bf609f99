/*
 * Temporarily raises the current level's fire power or bullets per second: StartEffect saves the
 * stat and multiplies it by one plus multipler, and EndEffect writes the saved value back.
 */
using UnityEngine;

namespace DorraVex
{
    public class PlayerFirePowerBuff : BaseBuff
    {
        private float previousFirePower;
        private BaseBuffParameter _parameter;

        public override void StartEffect(object parameter)
        {
            _parameter = (BaseBuffParameter)parameter;
            base.StartEffect(parameter);

            var level = SessionStats.instance.currentLevel;
            previousFirePower = level.firePower;
            // For example, firePower 10 with multipler 0.5 becomes 15 and returns to 10 when the
            // effect ends.
            level.firePower *= (1.0f + _parameter.multipler);
        }

        public override void EndEffect()
        {
            base.EndEffect();

            SessionStats.instance.currentLevel.firePower = previousFirePower;
        }
    }

    public class PlayerFireRateBuff : BaseBuff
    {
        private float previousBulletsPerSecond;
        private BaseBuffParameter _parameter;

        public override void StartEffect(object parameter)
        {
            _parameter = (BaseBuffParameter)parameter;
            base.StartEffect(parameter);

            var level = SessionStats.instance.currentLevel;
            previousBulletsPerSecond = level.bulletsPerSecond;
            // Same scheme for fire rate: 4 bullets per second with multipler 0.25 becomes 5.
            level.bulletsPerSecond *= (1.0f + _parameter.multipler);
        }

        public override void EndEffect()
        {
            base.EndEffect();

            SessionStats.instance.currentLevel.bulletsPerSecond = previousBulletsPerSecond;
        }
    }
}
