/*
 * Pooled projectile behaviour: a shooter calls Reload once with a prefab to build the shared
 * static pool, takes bullets with Get, then calls Reset on each to set its damage and freeze time
 * and to show its tail after a short delay. On a trigger hit, a bullet touching the recycle layer
 * goes straight back to the pool. A bullet hitting an enemy damages it and returns itself, and for
 * non-boss enemies it also spawns a hit effect and attaches a speed debuff.
 */
using Fancy;
using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Attached on every bullet to control its destory.
    /// </summary>
    public class Arrow : MonoBehaviour
    {
        [SerializeField]
        private GameObject _tail;
        [SerializeField]
        private GameObject _stunVfxPrefab;

        private int _firePower;
        private float _frozenDuration;

        /// <summary>
        /// Shared by every Arrow instance; Get, Return and the trigger handler all need Reload to
        /// have run first.
        /// </summary>
        private static SimpleGameObjectPool s_bulletPool;

        private void Awake()
        {
            // The tail starts hidden; DelayActiveTail turns it on 0.2 s after each Reset.
            _tail.SetActive(false);
        }

        public void Reset (int firePower, float duration)
        {
            _firePower = firePower;
            _frozenDuration = duration;
            StartCoroutine(DelayActiveTail());
        }

        System.Collections.IEnumerator DelayActiveTail ()
        {
            yield return new WaitForSeconds(0.2f);
            _tail.SetActive(true);
        }

        /// <summary>
        /// Sent when another object enters a trigger collider attached to this
        /// object (2D physics only).
        /// </summary>
        /// <param name="collision">The other Collider2D involved in this collision.</param>
        void OnTriggerEnter2D(Collider2D collision)
        {
            int layer = collision.gameObject.layer;

            if (layer == Layers.Recycle)
            {
                // The tail is hidden before pooling so a reused bullet does not show it until its
                // next delayed activation.
                _tail.SetActive(false);
                Return(gameObject);
                return;
            }

            if (layer != Layers.Enemy)
            {
                return;
            }

            EnemyValue enemy = collision.gameObject.GetComponentInParent<EnemyValue>();
            if (enemy == null)
            {
                return;
            }

            enemy.OnHit(_firePower);

            _tail.SetActive(false);
            Return(gameObject);

            // The bullet is already back in the pool here; the remaining steps only use its
            // position and the hit enemy, and bosses get the damage but no hit effect or slow.
            BossMovement boss = collision.gameObject.GetComponentInParent<BossMovement>();
            if (boss != null)
            {
                return;
            }

            GameObject hitVfx = HitEnemyVFX.GetVFX();
            hitVfx.transform.position = transform.position;
            hitVfx.SetActive(true);

            EnemySpeedDebuffParameter param = new EnemySpeedDebuffParameter
            {
                multipler = Gameplay.current.timeFrozenSpeedMultipler,
                duration = _frozenDuration,
                runTime = 0,
                updateSelf = true,
                vfxPrefab = _stunVfxPrefab
            };

            UnitySingleton<BuffHelper>.instance.Attach<EnemySpeedDebuff>(enemy.gameObject, param);
        }

        public static void Reload(GameObject bulletPrefab)
        {
            ClearUP();

            s_bulletPool = new SimpleGameObjectPool(bulletPrefab, 0);
        }

        public static GameObject Get()
        {
            return s_bulletPool.GetPooledObject();
        }

        public static void Return(GameObject bullet)
        {
            s_bulletPool.ReturnObjectToPool(bullet);
        }

        public static void ClearUP()
        {
            if (s_bulletPool != null)
            {
                s_bulletPool.Clear();
            }
        }
    }
}
