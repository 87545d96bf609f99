/*
 * Drives an enemy's Rigidbody2D velocity. InitSpeed must run first because it caches the body and
 * the target speed that InitForSplit and InitForBossLevel reuse. Each frame, Update freezes or
 * restores the body from SessionStats' pause flag, runs the appear phase, and then caps the speed.
 * In the normal appear phase the speed eases from the start speed to the maximum over the appear
 * duration. A boss child instead arcs up under a constant downward pull until it falls at full
 * speed. The velocity multiplier, which StartFury raises, scales the maximum speed.
 */
using System;
using UnityEngine;

namespace DorraVex
{
    public class EnemyMovement : MonoBehaviour
    {
        /// <summary>
        /// Raised from InitSpeed, not from Awake, with the enemy's game object.
        /// </summary>
        public static Action<GameObject> onEnemyMovementAwake;

        [SerializeField] private int maxAngle = 45;
        [SerializeField] private float _startSpeed = 0.5f;
        [SerializeField] private float _appearDuration = 3f;
        [SerializeField] private float _furySpeedMultipler = 1.3f;
        protected float _velocityMultipler = 1;

        protected Rigidbody2D _rigidbody;
        private Vector3 _velocityBeforeSleep;
        private float _speed;
        private bool _isSleeping;
        private float _runTime;
        private bool _isSpawnByBoss;
        private bool _moveUp;
        private bool _appearFinished;
        private bool _enterFury;

        public void InitSpeed(float speed)
        {
            if (onEnemyMovementAwake != null)
            {
                onEnemyMovementAwake.Invoke(this.gameObject);
            }

            _rigidbody = GetComponent<Rigidbody2D>();
            _startSpeed = Mathf.Max(_startSpeed, 0.5f);
            float angle = RandomAngle();
            InitVelocity(_rigidbody, angle, _startSpeed * GetVelocityMultipler());
            _appearDuration = Mathf.Max(1, _appearDuration);

            _speed = speed;
            // The run time starts part-way through the appear phase. Example: start speed 0.5,
            // speed 2 and duration 3 give 0.75 s. A speed of zero makes it infinite, so the appear
            // phase ends on the first frame.
            _runTime = Mathf.Abs(_startSpeed / speed) * _appearDuration;
        }

        public void InitForSplit(float angle, Vector2 velocity)
        {
            // The negated magnitude makes CalcVelocity aim upward, so split halves bounce up. The
            // magnitude is kept at least 0.5: a parent moving at 1.2 gives -1.2, and one moving at
            // 0.2 gives -0.5.
            _startSpeed = -velocity.magnitude;
            _startSpeed = Mathf.Sign(_startSpeed) * Mathf.Max(Mathf.Abs(_startSpeed), 0.5f);
            InitVelocity(_rigidbody, angle, _startSpeed * GetVelocityMultipler());
            _runTime = Mathf.Abs(_startSpeed / _speed) * _appearDuration;
        }

        public void InitForBossLevel(Vector3 moveDirection, bool fury)
        {
            _isSpawnByBoss = true;
            _moveUp = true;
            // Angle 10 at full speed; x is then doubled and aimed opposite the boss's direction,
            // and y is flipped upward. With the boss moving right, the child leaves up and to the
            // left.
            InitVelocity(_rigidbody, 10, _speed);

            Vector2 velocity = _rigidbody.velocity;
            int direction = moveDirection.x >= 0 ? -1 : 1;
            velocity.x *= 2 * direction;
            velocity.y *= -1;
            _rigidbody.velocity = velocity;

            if (fury)
            {
                StartFury();
            }
        }

        protected virtual void Update()
        {
            CheckPauseAndResume();
            AccelerateWhenAppear();
            LimitVelocity();
        }

        public void Stop()
        {
            if (!_isSleeping)
            {
                _isSleeping = true;

                _velocityBeforeSleep = _rigidbody.velocity;
                // The stored velocity has the multiplier removed; Resume applies the multiplier in
                // force then, so fury or a slow-down set or ended meanwhile still counts.
                _velocityBeforeSleep /= GetVelocityMultipler();

                _rigidbody.Sleep();
                _rigidbody.isKinematic = true;
            }
        }

        public void Resume()
        {
            if (_isSleeping)
            {
                _isSleeping = false;

                _rigidbody.isKinematic = false;
                _rigidbody.WakeUp();
                _rigidbody.velocity = _velocityBeforeSleep * GetVelocityMultipler();
            }
        }

        /// <summary>
        /// Runs every frame; the sleeping flag keeps Stop and Resume from repeating their work.
        /// </summary>
        void CheckPauseAndResume()
        {
            if (SessionStats.instance.enemyPaused)
            {
                Stop();
            }
            else
            {
                Resume();
            }
        }

        void AccelerateWhenAppear()
        {
            if (_appearFinished)
            {
                return;
            }
            if (!_isSpawnByBoss)
            {
                AccelerateForNormalLevel();
            }
            else
            {
                AccelerateForBossLevel();
            }
        }

        /// <summary>
        /// Keeps the direction and changes only the magnitude, which reaches the maximum speed at
        /// seed 1. Example: seed 0.5, start 0.5 and max 2 give 1.25 × sin 45° ≈ 0.88.
        /// </summary>
        private void AccelerateForNormalLevel()
        {
            if (_runTime > _appearDuration)
            {
                _appearFinished = true;
                return;
            }

            _runTime += Time.deltaTime;
            var seed = _runTime / _appearDuration;

            var maxSpeed = GetMaxSpeed();

            _rigidbody.velocity = _rigidbody.velocity.normalized * Mathf.Lerp(_startSpeed, maxSpeed, seed) * Mathf.Sin(seed * Mathf.PI / 2);
        }

        private void AccelerateForBossLevel()
        {
            Vector2 velocity = _rigidbody.velocity;
            // Removes 19.6 from y per second. The child rises until y reaches 0, then falls until
            // its total speed reaches |_speed|, and that ends the appear phase.
            float del = Time.deltaTime * 9.8f * 2;
            velocity.y -= del;

            if (_moveUp)
            {
                if (velocity.y <= 0)
                {
                    _moveUp = false;
                }
            }
            else
            {
                float comparisonSpeed = Mathf.Abs(_speed);
                if (velocity.magnitude >= comparisonSpeed)
                {
                    _appearFinished = true;
                }
            }

            _rigidbody.velocity = velocity;
        }

        public float GetVelocityMultipler()
        {
            return _velocityMultipler;
        }

        public void SetVelocityMultipler(float multipler)
        {
            _velocityMultipler = multipler;
        }

        private void LimitVelocity()
        {
            // Boss children are not capped during their arc, so the upward launch is not clipped.
            if (_isSpawnByBoss && !_appearFinished)
            {
                return;
            }
            float velocity = _rigidbody.velocity.magnitude;
            var maxSpeed = GetMaxSpeed();
            // The speed is scaled down only when it is more than 0.05 over the maximum; the
            // epsilon check avoids dividing by zero. Example: 2.2 against a maximum of 2 is
            // divided by 1.1.
            if (velocity > float.Epsilon && (velocity - maxSpeed) > 0.05f)
            {
                _rigidbody.velocity /= velocity / maxSpeed;
            }
        }

        private void InitVelocity(Rigidbody2D rigidbody, float angle, float speed)
        {
            rigidbody.velocity = CalcVelocity(angle, speed);
        }

        private Vector2 CalcVelocity(float angle, float speed)
        {
            // Angle 0 points straight down and positive angles tilt toward +x. The length is
            // always |speed|, and a negative speed reverses the direction.
            float x = Mathf.Sin(angle * Mathf.Deg2Rad) * speed;
            float y = Mathf.Cos(angle * Mathf.Deg2Rad) * -speed;
            return new Vector2(x, y).normalized * Mathf.Abs(speed);
        }

        float RandomAngle()
        {
            float angle = UnityEngine.Random.Range(-maxAngle, maxAngle);
            int sign = Math.Sign(angle);
            sign = sign == 0 ? 1 : sign;

            // avoid to create angle too small, back size 1 enemies hard to shoot
            return sign * Math.Max(Math.Abs(angle), 10);
        }

        float GetMaxSpeed()
        {
            return Mathf.Abs(_speed * GetVelocityMultipler());
        }

        public void StartFury()
        {
            // Fury applies once. Before the appear phase finishes, only the raised maximum speed
            // takes effect. After it finishes, the current velocity is also scaled at once.
            if (_enterFury)
            {
                return;
            }
            _enterFury = true;
            _velocityMultipler = _furySpeedMultipler;
            if (_appearFinished)
            {
                _rigidbody.velocity *= _velocityMultipler;
            }
        }

        public bool IsSpawnByBoss()
        {
            return _isSpawnByBoss;
        }

        public bool IsAppearFinish()
        {
            return _appearFinished;
        }
    }
}
