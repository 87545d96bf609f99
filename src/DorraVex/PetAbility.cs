/*
 * Base cycle for pet abilities. The component starts disabled; once running, it counts time in
 * Waiting until the cooldown ends, switches to Playing through StartEffect, and returns to Waiting
 * through EndEffect after the duration. Subclasses override StartEffect and EndEffect to apply and
 * remove their effects. They read ability values through the two static helpers, which add level
 * steps to a start value.
 */
using UnityEngine;

namespace DorraVex
{
    public abstract class PetAbility : MonoBehaviour
    {
        public enum State_E
        {
            Waiting,
            Playing
        }

        [SerializeField]
        protected GameObject _wakeUpVfx;

        [SerializeField]
        private float wakeUpVfxTime = 9f;

        public float coolDown = 10f; // unit: second.
        public float duration = 3f; // unit: second.

        protected State_E _state;
        protected float _runTime;

        protected PetDefinition _petDef;
        protected PlayerController _player;

        public float coolDownProgress
        {
            get
            {
                if (_state == State_E.Playing)
                {
                    // While playing, the value falls from 1 to 0 over the duration; while waiting
                    // it rises from 0 to 1 over the cooldown, e.g. 5 s into a 10 s cooldown gives
                    // 0.5.
                    return Mathf.Max(0, 1 - _runTime / duration);
                }
                return Mathf.Min(1, _runTime / coolDown);
            }
        }

        protected virtual void Awake()
        {
            // Update, and so the timer, only runs after the component is enabled from outside.
            enabled = false;

            if (_wakeUpVfx != null)
            {
                _wakeUpVfx.SetActive(false);
            }
        }

        public virtual void Init(PetDefinition pet, PlayerController player)
        {
            _state = State_E.Waiting;
            _petDef = pet;
            _player = player;
        }

        public virtual void CleanUp()
        {
            EndEffect();
        }

        protected virtual void ShowWakeUpVfx ()
        {
            if (_wakeUpVfx != null && !_wakeUpVfx.activeSelf)
            {
                _wakeUpVfx.SetActive(true);
            }
        }

        protected virtual void StartEffect()
        {
            _state = State_E.Playing;
            // _runTime is shared by both states, so each transition resets it.
            _runTime = 0;
        }

        protected virtual void EndEffect()
        {
            _state = State_E.Waiting;
            _runTime = 0;

            if (_wakeUpVfx != null)
            {
                _wakeUpVfx.SetActive(false);
            }
        }

        protected virtual void Update()
        {
            _runTime += Time.deltaTime;

            switch (_state)
            {
                case State_E.Waiting:
                    // The wake-up effect appears wakeUpVfxTime seconds into the wait; with the
                    // defaults it shows at 9 s, one second before the 10 s cooldown ends.
                    if (_runTime >= wakeUpVfxTime)
                    {
                        ShowWakeUpVfx();
                    }

                    if(_runTime >= coolDown)
                    {
                        StartEffect();
                    }
                    break;

                case State_E.Playing:
                    if(_runTime >= duration)
                    {
                        EndEffect();
                    }
                    break;
            }
        }

        public static float CalculatePetAbilityValue1 (PetInfo petInfo, PetDefinition petDef)
        {
            int levelValue1 = petInfo.abilityUpgradeValue1;

            if (petInfo.ability1TryMaxEffect == 1)
            {
                // A try-max flag of 1 previews the ability at its maximum level; e.g. start 20,
                // delta 5 and max level 4 give 40.
                levelValue1 = petDef.ability1maxLevel;
            }

            return petDef.abilityStartValue1 + levelValue1 * petDef.abilityDelta1;
        }

        public static float CalculatePetAbilityValue2 (PetInfo petInfo, PetDefinition petDef)
        {
            int levelValue2 = petInfo.abilityUpgradeValue2;

            if (petInfo.ability2TryMaxEffect == 1)
            {
                levelValue2 = petDef.ability2maxLevel;
            }

            return petDef.abilityStartValue2 + levelValue2 * petDef.abilityDelta2;
        }
    }
}
