/*
 * Base type for timed power-ups. It counts time in effect through Tick and marks itself inactive
 * once the time reaches duration; PlayerAbilities then ends and destroys it. Subclasses give the
 * type and the effect. StartEffect resets the timer and raises the static onPowerUpStarted event.
 */
using UnityEngine;

namespace DorraVex
{
    public abstract class PowerUp : MonoBehaviour
    {
        public enum PowerUpType
        {
            None,
            Gems,
            Brother,
            Fist,
            TimeSlow,
            Shield
        }
        public float duration;
        public Sprite icon;
        public string spriteName;

        protected float _timeInEffect;
        protected bool _active = true;

        public bool active { get { return _active; } }
        public float activeTime { get { return _timeInEffect; } }
        /// <summary>
        /// Fraction of time remaining, e.g. 2.5 s into a 10 s power-up gives 0.75.
        /// </summary>
        public float progress { get { return (1 - (_timeInEffect / duration)); } }

        public abstract PowerUpType GetPowerUpType();
        public abstract void EndEffect(GameObject player);

        public virtual void StartEffect(GameObject player)
        {
            _timeInEffect = 0;
            // Restarting through here also reactivates a power-up that had expired.
            _active = true;

            if (onPowerUpStarted != null)
            {
                onPowerUpStarted(this);
            }
        }

        public virtual void Tick()
        {
            _timeInEffect += Time.deltaTime;
            if (_timeInEffect >= duration)
            {
                _active = false;
            }
        }

        public void ResetTime()
        {
            // Only the elapsed time is cleared; a power-up already marked inactive stays inactive.
            _timeInEffect = 0;
        }

        public void Reload(GameObject player)
        {
            float timeInEffect = _timeInEffect;
            EndEffect(player);
            StartEffect(player);
            // StartEffect zeroes the timer, so the saved elapsed time is put back afterwards;
            // onPowerUpStarted still fires.
            _timeInEffect = timeInEffect;
        }

        /// <summary>
        /// Static, so handlers get every power-up's start from every instance.
        /// </summary>
        public static event System.Action<PowerUp> onPowerUpStarted;
    }
}
