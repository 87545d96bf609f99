/*
 * Pooled bullet fired at Gameplay.current.bulletSpeed. Reset places it at the start x. A straight
 * bullet then slides sideways to the target x over a tenth of a second while rising, and an angled
 * bullet flies from the start x along its angle. On touching an enemy it deals its fire power,
 * shows a hit effect and returns to the shared static pool; reaching the recycle layer also
 * returns it.
 */
using UnityEngine;

using Fancy;

namespace DorraVex
{
    public class Bullet : MonoBehaviour
    {
        [SerializeField]
        private int _firePower;

        //cache
        private Rigidbody2D _rigidbody;

        // for player shift
        private bool _shifting;
        private float _shiftStartX;
        private float _shiftEndX;
        private float _shiftProgress;

        private static SimpleGameObjectPool s_bulletPool;

        public void Reset(float xPosStart, Vector3 position, int power, int angle = 0)
        {
            _shiftStartX = xPosStart;
            _shiftEndX = position.x;
            position.x = xPosStart;
            transform.position = position;

            _shifting = false;
            // Angled bullets never slide, and a straight bullet whose target x equals its start
            // needs no slide.
            if (_shiftStartX != _shiftEndX && angle == 0) {
                _shifting = true;
                _shiftProgress = 0;
            }

            _firePower = power;
            
            if (angle == 0)
            {
                _rigidbody.velocity = new Vector2(0, Gameplay.current.bulletSpeed);
                transform.localEulerAngles = Vector3.zero;
            } else {
                float bulletSpeed = Gameplay.current.bulletSpeed;
                // The angle is in degrees from straight up toward +x: angle 30 with speed 10 gives
                // velocity (5, 8.66), and the bullet is turned by -30 on z to match.
                float radian = angle / 180.0f * Mathf.PI;
                float speedX = Mathf.Sin(radian) * bulletSpeed;
                float speedY = Mathf.Cos(radian) * bulletSpeed;
                _rigidbody.velocity = new Vector2(speedX, speedY);
                transform.localEulerAngles = new Vector3(0, 0, -angle);
            }
        }

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            if (_shifting) {
                // Progress grows by 10 per second, so the slide lasts 0.1 s, and x is snapped to
                // the target once progress reaches 1.
                _shiftProgress += Time.deltaTime * 10;
                var pos = transform.position;
                pos.x = Mathf.Lerp(_shiftStartX, _shiftEndX, _shiftProgress);
                if (_shiftProgress >= 1) {
                    _shifting = false;
                    pos.x = _shiftEndX;
                }
                transform.position = pos;
            }
        }
 
        private void OnTriggerEnter2D(Collider2D collision)
        {
            var collisionLayer = collision.gameObject.layer;
            if (collisionLayer == Layers.Enemy)
            {
                var enemyValue = collision.gameObject.GetComponentInParent<EnemyValue>();
                if (enemyValue != null)
                {
                    enemyValue.OnHit(_firePower);

                    var hitEnemyVFX = HitEnemyVFX.GetVFX();
                    hitEnemyVFX.transform.position = transform.position;
                    hitEnemyVFX.SetActive(true);
                }

                // The bullet goes back to the pool even when no EnemyValue was found.
                ReturnBullect(gameObject);
            }
            else if (collisionLayer == Layers.Recycle)
            {
                ReturnBullect(gameObject);
            }
        }

        #region Pool

        public static void Reload(GameObject bulletPrefab)
        {
            if (s_bulletPool != null)
            {
                s_bulletPool.Clear();
            }

            // Any previous pool is cleared before a new one is made; GetBullet and ReturnBullect
            // need Reload to have run first.
            s_bulletPool = new SimpleGameObjectPool(bulletPrefab, 0);
        }

        public static GameObject GetBullet()
        {
            return s_bulletPool.GetPooledObject();
        }

        public static void ReturnBullect(GameObject bullet)
        {
            s_bulletPool.ReturnObjectToPool(bullet);
        }

        #endregion
    }
}
