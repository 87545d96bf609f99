/*
 * Pet ability that shows a column of fire rising from a root object toward the top of the SafeZone
 * and sets alight the enemies it touches. Awake records the collider's base Y scale and Z offset
 * and each particle system's start speed. Start turns the distance to the SafeZone top into a
 * height multiplier. StartEffect sizes the collider and particle speeds from the first ability
 * value and computes damage from the second. The fire calls OnEnemyTriggerEnter, which queues
 * three delayed damage debuffs and attaches a scaled fire-ball effect to the enemy.
 */
using UnityEngine;

namespace DorraVex
{
    // Phoenix Feather.

    public class FireGun : PetAbility
    {
        [SerializeField]
        private float _bossFireBallMultipler = 5f;
        [SerializeField]
        private GameObject _firePrefab;
        [SerializeField]
        private GameObject _fireRoot;
        [SerializeField]
        private ParticleSystem[] _fireChildren;
        [SerializeField]
        private GameObject _colliderGo;

        /// <summary>
        /// Stored as a float, but only ever assigned a truncated whole number of at least 1.
        /// </summary>
        private float _firePower;
        private Vector3 _ballCurrentPosition;

        private float _initialScaleY;
        private float _initialLocalPositionZ;
        private float[] _initialStartSpeeds;

        private float _heightAdapterMultipler;

        protected override void Awake()
        {
            base.Awake();

            _fireRoot.SetActive(false);
            _colliderGo.SetActive(false);

            // Base values are kept so each activation resizes from the authored collider rather
            // than from the last resized one.
            _initialLocalPositionZ = _colliderGo.transform.localPosition.z;
            _initialScaleY = _colliderGo.transform.localScale.y;

            _initialStartSpeeds = new float[_fireChildren.Length];
            for (int i = 0; i < _fireChildren.Length; ++i)
            {
                /// Record!!
                ParticleSystem.MainModule main = _fireChildren[i].main;
                // The originals let AdjustFiresHeight scale from the authored speeds each time
                // instead of compounding.
                _initialStartSpeeds[i] = main.startSpeedMultiplier;
            }
        }

        private void Start()
        {
            float topY = GameObject.Find("SafeZone").transform.Find("Top").position.y;
            float originBottomY = _fireRoot.transform.position.y;

            float originHeight = topY - originBottomY;
            // A gap of 8 units with a base Y scale of 2 gives 4, so an ability value of 0.5 sets
            // the collider's Y scale to 2.
            _heightAdapterMultipler = originHeight / _initialScaleY;
        }

        #region Monobehaviours
        private void OnDisable()
        {
            if (_fireRoot != null)
            {
                _fireRoot.SetActive(false);
            }
        }

        private void OnEnable()
        {
            if (_state == State_E.Waiting)
            {
                return;
            }

            if (_fireRoot != null)
            {
                _fireRoot.SetActive(true);
            }
        }
        #endregion

        protected override void StartEffect()
        {
            base.StartEffect();

            LevelStats levelStats = SessionStats.instance.currentLevel;
            PetInfo petInfo = PetProfile.instance.GetPetInfoById(_petDef.id);

            float height = CalculatePetAbilityValue1(petInfo, _petDef) * _heightAdapterMultipler;

            _firePower = (int)(levelStats.bulletsPerSecond * levelStats.firePower * CalculatePetAbilityValue2(petInfo, _petDef) / 100);
            _firePower = Mathf.Max(_firePower, 1);

            Fire();

            // Set collider height.
            _colliderGo.SetActive(true);

            Vector3 pos = _colliderGo.transform.localPosition;
            // Moves the collider along local Z by half the change from the base Y scale: a base of
            // 2 and a new height of 6 gives +2.
            pos.z = _initialLocalPositionZ - (_initialScaleY - height) / 2;
            _colliderGo.transform.localPosition = pos;

            Vector3 scale = _colliderGo.transform.localScale;
            scale.y = height;
            _colliderGo.transform.localScale = scale;

            // Particle start speeds scale by the same ratio as the collider, e.g. 6 / 2 triples
            // them.
            AdjustFiresHeight(height / _initialScaleY);
        }

        private void AdjustFiresHeight(float muitipler)
        {
            for (int i = 0; i < _initialStartSpeeds.Length; ++i)
            {
                ParticleSystem.MainModule main = _fireChildren[i].main;
                main.startSpeedMultiplier = _initialStartSpeeds[i] * muitipler;
            }
        }

        protected override void EndEffect()
        {
            base.EndEffect();

            _colliderGo.SetActive(false);

            if (_fireRoot != null)
            {
                _fireRoot.SetActive(false);
            }
        }

        private void Fire()
        {
            if (_fireRoot != null)
            {
                _fireRoot.SetActive(true);
            }
        }

        /// <summary>
        /// For fire to call.
        /// </summary>
        public void OnEnemyTriggerEnter(EnemyController enemy)
        {
            // An enemy that already has any EnemyValueDebuff, from this or another ability, gets
            // no new burn or fire ball.
            if (enemy.GetComponent<EnemyValueDebuff>() != null)
            {
                return;
            }

            int times = 3;
            for (int i = 0; i < times; ++i)
            {
                float rgMin = 0.1f;
                float rgMax = 0.5f;
                // Each of the three debuffs, with delays 0, 1 and 2, deals 10 to 50 percent of
                // _firePower with a minimum of 1; e.g. a power of 20 gives 2 to 10 each.
                float totalMuitipler = Random.Range(rgMin, rgMax);

                int firePower = Mathf.Max((int)(_firePower * totalMuitipler), 1);

                EnemyValueDebuffParameter spawnParam = new EnemyValueDebuffParameter
                {
                    firePower = firePower,
                    delay = i
                };

                UnitySingleton<BuffHelper>.instance.Attach<EnemyValueDebuff>(enemy.gameObject, spawnParam);
            }

            InstantiateFire(enemy);
        }

        private void InstantiateFire(EnemyController enemy)
        {
            bool isBoss = (enemy is BossController);

            // The fire ball is parented to the enemy at its origin so the effect follows it, and
            // it is destroyed after the ability's duration.
            GameObject fireBall = Instantiate(_firePrefab, enemy.transform, false);
            fireBall.transform.localPosition = Vector3.zero;
            foreach (ParticleSystem partiSystem in fireBall.GetComponentsInChildren<ParticleSystem>())
            {
                var main = partiSystem.main;
                if (isBoss)
                {
                    main.startSizeMultiplier *= _bossFireBallMultipler;
                }
                else
                {
                    main.startSizeMultiplier *= enemy.transform.localScale.x;
                }
            }

            Destroy(fireBall, duration);
        }
    }
}
