/*
 * Base for timed effects added as components: StartEffect stores the absolute end time from the
 * duration, and Update ends the effect once Time.time passes it.
 */
using UnityEngine;

namespace DorraVex
{
    public class BaseBuffParameter 
    {
        public float multipler;
        public float duration;
    }

    public class BaseBuff : MonoBehaviour
    {
        protected float _duration;
        protected float _timer;

        public virtual void StartEffect(object parameter)
        {
            _duration = (parameter as BaseBuffParameter).duration;
            _timer = _duration + Time.time;
        }

        public virtual void EndEffect()
        {
            // Removes only this component, not its GameObject; Unity destroys it at the end of the
            // frame, so subclass code after base.EndEffect still runs.
            GameObject.Destroy(this);
        }

        protected virtual void Update()
        {
            if (_timer < Time.time)
            {
                EndEffect();
            }
        }
    }
}
