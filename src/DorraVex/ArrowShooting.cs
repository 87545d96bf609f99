/*
 * Pet ability that, while playing, fires fans of pooled arrows from a fire point in evenly timed
 * volleys until a set total is reached. StartEffect works out the volley count, interval, fan
 * spacing, damage and freeze time. Update fires a volley whenever the timer has passed. Fire
 * spreads the bullets across the fan and hands each one its damage and freeze time through
 * Arrow.Reset. The arrow pool is rebuilt in Init and cleared when this object is destroyed.
 */
using Fancy;
using UnityEngine;

namespace DorraVex
{
    // Ice Flower.

    public class ArrowShooting : PetAbility
    {
        [SerializeField]
        private float _initialAngle = 30;
        [SerializeField]
        private float _speed = 10;
        [SerializeField]
        private int _bulletsTotal;
        [SerializeField]
        private int _bulletsFireAtATime;
        [SerializeField]
        private GameObject _arrowPrefab;
        [SerializeField]
        private Transform _firePoint;
        [SerializeField]
        private GameObject _fireVfx;

        private float _fireInterval;
        private int _fireTimes;
        private int _firedBulletTotal;
        private float _rotateAngle;
        private float _fireTimer;

        private int _firePower;
        private float _frozenDuration;

        /// <summary>
        /// Init.
        /// </summary>
        public override void Init(PetDefinition pet, PlayerController player)
        {
            base.Init(pet, player);

            Arrow.Reload(_arrowPrefab);
        }

        protected override void StartEffect()
        {
            base.StartEffect();

            _firedBulletTotal = 0;

            // Integer division: 10 bullets at 3 per volley gives 3 volleys, and there is at least
            // one volley even if the total is smaller than a volley.
            _fireTimes = Mathf.Max(1, _bulletsTotal / _bulletsFireAtATime);

            // Volleys are spread over the effect duration, e.g. 3 s over 3 volleys fires one per
            // second.
            _fireInterval = duration / _fireTimes;

            // E.g. 30 degrees and 3 bullets: (180 - 60) / 2 = 60 degrees between bullets, so the
            // last one flies at 180 - 30; a single bullet flies at _initialAngle.
            _rotateAngle = (180 - _initialAngle * 2) / Mathf.Max(1, _bulletsFireAtATime - 1);

            // Set to now, so the first volley fires on the next frame whose time is later.
            _fireTimer = Time.time;

            LevelStats levelStats = SessionStats.instance.currentLevel;
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);

            // Damage is level shots per second times level fire power, scaled by the first ability
            // value as a percentage; e.g. 5 × 20 × 30 / 100 = 30, truncated and raised to at least
            // 1.
            _firePower = (int)(levelStats.bulletsPerSecond * levelStats.firePower * CalculatePetAbilityValue1(petInfo, _petDef) / 100);
            _firePower = Mathf.Max(_firePower, 1);

            _frozenDuration = CalculatePetAbilityValue2(petInfo, _petDef);
        }

        protected override void EndEffect()
        {
            _fireVfx.SetActive(false);
            base.EndEffect();
        }

        protected override void Update()
        {
            base.Update();

            if (_state != State_E.Playing)
            {
                return;
            }

            if (_fireTimer >= Time.time)
            {
                return;
            }

            if (_firedBulletTotal >= _bulletsTotal)
            {
                return;
            }

            Fire();

            _fireTimer = Time.time + _fireInterval;
            // The count grows by the volley size, so firing stops once it reaches or passes
            // _bulletsTotal.
            _firedBulletTotal += _bulletsFireAtATime;
        }

        private void Fire()
        {
            _fireVfx.SetActive(false);
            _fireVfx.SetActive(true);

            for (int i = 0; i < _bulletsFireAtATime; ++i)
            {
                GameObject bullet = Arrow.Get();
                bullet.transform.position = _firePoint.position;

                // Angles are Z rotations from straight up; with 30 degrees and 3 bullets they come
                // out as -60, 0 and 60.
                float angle = _initialAngle - 90 + i * _rotateAngle;
                bullet.transform.localEulerAngles = new Vector3(0, 0, angle);

                bullet.SetActive(true);

                float angleRad = Mathf.Deg2Rad * angle;
                float rx = Mathf.Sin(angleRad) * _speed;
                float ry = Mathf.Cos(angleRad) * _speed;

                Rigidbody2D rigid = bullet.GetComponent<Rigidbody2D>();
                // Sine and cosine with X negated give a velocity along the sprite's rotated up
                // axis: at 0 degrees the bullet moves straight up at _speed, and at 60 degrees it
                // moves up and to the left.
                rigid.velocity = new Vector2(-rx, ry);

                Arrow arrow = bullet.GetComponent<Arrow>();
                arrow.Reset(_firePower, _frozenDuration);
            }
        }

        private void OnDestroy ()
        {
            Arrow.ClearUP();
        }
    }
}
