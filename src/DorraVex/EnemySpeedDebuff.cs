/*
 * Slows one enemy by scaling its movement speed, rotation speed and current rigidbody velocity by
 * a multiplier. Several slow-downs can stack on one component. They are kept sorted with the
 * smallest multiplier first, and only that strongest one is applied until it runs out and the next
 * takes over. Each parameter holds its own running time, advanced here when updateSelf is set or
 * otherwise by BuffHelper.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorraVex
{
    public class EnemySpeedDebuffParameter : BaseBuffParameter
    {
        public float runTime;// for other buff change speed

        public bool updateSelf;
        public GameObject vfxPrefab;
    }

    public class EnemySpeedDebuff : BaseBuff 
    {
        private List<EnemySpeedDebuffParameter> _parameters = new List<EnemySpeedDebuffParameter>();

        private EnemySpeedDebuffParameter _currentParameter;

        private EnemyMovement _movement;
        private RotateTransform _rotateTrans;
        private float _previousVelocityMultipler;
        private float _previousAngleMultipler;
        private Rigidbody2D _rigidbody;

        private GameObject _timeSlowVFX;

        public override void StartEffect(object parameter)
        {
            var p = parameter as EnemySpeedDebuffParameter;
            // An already expired parameter is ignored; if nothing else is active, the component
            // removes itself.
            if (p.runTime >= p.duration)
            {
                if (_parameters.Count == 0)
                {
                    Destroy(this);
                }
                return;
            }

            _parameters.Add(p);
            _parameters = _parameters.OrderBy(a => a.multipler).ToList();
            // The strongest slow-down has not changed, so the new parameter only waits in the
            // list.
            if (_currentParameter == _parameters[0])
            {
                return;
            }

            // The weaker slow-down is undone first, because ResetVelocity divides by the
            // multiplier currently applied.
            if (_currentParameter != null && _parameters[0] != _currentParameter)
            {
                ResetVelocity();
            }

            _currentParameter = _parameters[0];
            SlowDown();
        }

        private void SlowDown()
        {
            _movement = gameObject.GetComponent<EnemyMovement>();
            // Read after any reset, so the saved values are the enemy's unslowed multipliers.
            _previousVelocityMultipler = _movement.GetVelocityMultipler();
            _movement.SetVelocityMultipler(_currentParameter.multipler); 

            _rotateTrans = gameObject.GetComponentInChildren<RotateTransform>();
            _previousAngleMultipler = _rotateTrans.GetVelocityMultipler();
            _rotateTrans.SetVelocityMultipler(_currentParameter.multipler);
            
            InstantiateTimeSlowVFX();

            // Velocity is scaled only once the enemy has finished appearing; for example (0, -4)
            // with multiplier 0.5 becomes (0, -2).
            if (_movement.IsAppearFinish())
            {
                _rigidbody = _movement.GetComponent<Rigidbody2D>();
                _rigidbody.velocity *= _currentParameter.multipler;
            }
        }

        private void ResetVelocity()
        {
            _movement.SetVelocityMultipler(_previousVelocityMultipler);
            _rotateTrans.SetVelocityMultipler(_previousAngleMultipler);
            _rigidbody = _movement.GetComponent<Rigidbody2D>();
            _rigidbody.velocity /= _currentParameter.multipler;
            if (_timeSlowVFX != null)
            {
                Destroy(_timeSlowVFX);
                _timeSlowVFX = null;
            }
        }

        protected override void Update()
        {           
            if (_currentParameter.updateSelf)
                _currentParameter.runTime += Time.deltaTime;

            // RemoveAll keeps the order, so index 0 is still the smallest remaining multiplier.
            _parameters.RemoveAll(x => x.runTime >= x.duration);
            if (_currentParameter.runTime >= _currentParameter.duration)
            {
                if (_parameters.Count == 0)
                {
                    EndEffect();
                }
                else
                {
                    ExecuteNextParameter();
                }
            }
        }

        private void ExecuteNextParameter()
        {
            if (_parameters.Count <= 0)
                return;
            
            // Must run before _currentParameter changes, since it divides by the old multiplier.
            ResetVelocity();
            _currentParameter = _parameters[0];
            SlowDown();
        }

        public override void EndEffect()
        {
            // Destruction is deferred to the end of the frame, so the reset below still runs.
            base.EndEffect();

            ResetVelocity();
        }

        private void InstantiateTimeSlowVFX()
        {
            // Only one effect object exists at a time; ResetVelocity destroys it so the next
            // SlowDown can create the new parameter's prefab.
            if (_timeSlowVFX != null)
            {
                return;
            }

            if (_currentParameter.vfxPrefab == null)
            {
                return;
            }

            _timeSlowVFX = Instantiate(_currentParameter.vfxPrefab, this.transform, false);
            var syncLocalScale = _timeSlowVFX.GetComponentInChildren<SyncLocalScale>();
            if (syncLocalScale!=null)
            {
                syncLocalScale.parent = this.transform;
            }        
        }
    }
}
