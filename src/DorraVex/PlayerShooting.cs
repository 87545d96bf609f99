/*
 * Fires bullets while the screen is held and keeps the muzzle flash and fire audio in step with
 * that. Update switches between idle and firing; while firing it calls Fire once every fireTimer
 * seconds of the current level. Fire turns elapsed time into a whole number of bullets and a whole
 * fire power per bullet, and carries fractional leftovers to the next shot. ResetForNewLevel and
 * SetupCharacter must run before firing, since Fire reads the level stats, fire point and
 * character prefabs they set.
 */
using UnityEngine;

namespace DorraVex
{
    public class PlayerShooting : MonoBehaviour
    {
        private static readonly int kFireHash = Animator.StringToHash("Fire");
        [SerializeField]
        private float bulletCenterDistance = 0.1f;

        [SerializeField]
        protected Transform firePoint;

        public Transform FirePoint
        {
            get
            {
                return firePoint;
            }
        }

        /// <summary>
        /// Virtual so subclasses can change per-bullet power without changing the level data.
        /// </summary>
        protected virtual float firePower
        {
            get
            {
                return _currentLevel.firePower;
            }
        }

        protected virtual float bulletsPerSecond
        {
            get
            {
                return _currentLevel.bulletsPerSecond;
            }
        }

        protected ScreenTouchHandler _screenTouch;

        protected LevelStats _currentLevel;
        protected Animator _animator;

        protected ParticleSystem _flash;
        protected GameObject _lightBulletPrefab;
        protected GameObject _darkBulletPrefab;
        /// <summary>
        /// Prefab last passed to Bullet.Reload, so the bullet set is reloaded only when the chosen
        /// prefab changes.
        /// </summary>
        protected GameObject _bulletLoaded;

        /// <summary>
        /// True from the frame after a touch begins until the touch ends or the component is
        /// disabled.
        /// </summary>
        private bool _firing = false;
        private float _nextFireTime = 0;
        private float _lastFireTime = 0;
        /// <summary>
        /// Fractional bullet count left over between shots.
        /// </summary>
        private float _bulletCountNeeded = 0;
        /// <summary>
        /// Fractional fire power left over between bullets.
        /// </summary>
        private float _firePowerNeeded = 0;

        public void ResetForNewLevel()
        {
            _currentLevel = SessionStats.instance.currentLevel;
            // Zero lets the first shot of a new level fire as soon as firing begins.
            _nextFireTime = 0;
            if (_flash)
            {
                var main = _flash.main;
                // The flash's duration is set to one firing interval.
                main.duration = _currentLevel.fireTimer;
            }
        }

        public void SetupCharacter(PlayerCharacter character)
        {
            if (character.firePoint == null)
            {
                // A character without a fire point fires from this object's transform.
                firePoint = transform;
            }
            else
            {
                firePoint = character.firePoint;
            }

            _lightBulletPrefab = character.lightBulletPrefab;
            _darkBulletPrefab = character.darkBulletPrefab;
            bulletCenterDistance = character.bulletPadding;

            _animator = character.animator;
            _flash = character.characterCollider.flashParticles;
            if (_flash)
            {
                _flash.Stop();
            }


        }

        public void ReloadBullet()
        {
            // A light theme style selects the dark bullet prefab, and any other style selects the
            // light one.
            var bulletPrefab = Theme.current.IsThemeStyleLight()? _darkBulletPrefab : _lightBulletPrefab;
            if (_bulletLoaded != bulletPrefab)
            {
                Bullet.Reload(bulletPrefab);
                _bulletLoaded = bulletPrefab;
            }
        }

        protected virtual void Awake()
        {
            _screenTouch = GetComponent<ScreenTouchHandler>();
        }

        protected virtual void OnDisable()
        {
            // Fire audio is stopped only if it was playing, so disabling an idle shooter leaves
            // audio alone.
            if (_firing)
            {
                AudioController.instance.StopFireAudio();
            }
            _firing = false;
            if (_flash)
            {
                _flash.Stop();
            }
        }

        protected virtual void Update()
        {
            if (_screenTouch.isScreenTouched)
            {
                if (_firing)
                {
                    if (_nextFireTime <= Time.time)
                    {
                        //调用本地方法执行开火
                        Fire();
                        AudioController.instance.PlayFireAudio();
                        // The next shot is timed from now, not from the scheduled time, so frame
                        // delays push later shots back.
                        _nextFireTime = Time.time + _currentLevel.fireTimer;
                    }
                }
                else
                {
                    // The first touched frame only starts the flash and resets the accumulators;
                    // the first bullet comes on a later frame.
                    _firing = true;
                    _lastFireTime = Time.time;
                    _bulletCountNeeded = 0;
                    _firePowerNeeded = 0;
                    if (_flash)
                    {
                        _flash.Play();
                    }
                }
            }
            else if (_firing)
            {
                _firing = false;
                if (_flash)
                {
                    _flash.Stop();
                }
                AudioController.instance.StopFireAudio();
            }
        }

        protected virtual void Fire()
        {
            float curTime = Time.time;
            float deltaTime = curTime - _lastFireTime;
            // e.g. 10 bullets per second over 0.25 s adds 2.5: two bullets fire and 0.5 carries
            // over, so the next shot adds up to 3.0.
            _bulletCountNeeded += bulletsPerSecond * deltaTime;
            // At least one bullet fires per shot even if less than one was earned; the shortfall
            // goes negative and is repaid by later shots.
            int bulletCountToFire = Mathf.Max((int)_bulletCountNeeded, 1);
            _bulletCountNeeded -= bulletCountToFire;
            // Centres the row on the fire point, e.g. 3 bullets 0.1 apart start 0.1 left and land
            // at -0.1, 0 and +0.1.
            float startX = bulletCenterDistance * (bulletCountToFire - 1) * 0.5f;
            Vector3 position = firePoint.position;
            position.x -= startX;
            for (int i = 0; i < bulletCountToFire; ++i)
            {
                _firePowerNeeded += firePower;
                // Fractional power is carried between bullets, e.g. 1.5 per bullet gives 1, 2, 1,
                // 2.
                int currentFirePower = (int)_firePowerNeeded;
                _firePowerNeeded -= currentFirePower;
                GameObject bulletGO = Bullet.GetBullet();
                bulletGO.SetActive(true);
                // Each bullet also gets the fire point's x as its own first argument, separate
                // from its spread position.
                bulletGO.GetComponent<Bullet>().Reset(firePoint.position.x, position, currentFirePower, 0);
                position.x += bulletCenterDistance;
            }

            // Sets the start of the next accumulation window.
            _lastFireTime = curTime;
            if (_animator)
            {
                _animator.SetTrigger(kFireHash);
            }
        }
    }
}
