using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// The boss comes down to _stopY, then sweeps from side to side within ±_maxX; it stops while
    /// enemies are paused, and fury speeds it up like any enemy.
    /// </summary>
    public class BossMovement : EnemyMovement
    {
        [SerializeField] private float _moveSpeed = 1f;
        [SerializeField] private float _stopY = 3f;
        [SerializeField] private float _maxX = 1.5f;

        private float _directionX = 1;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        public Vector3 MoveDirection()
        {
            return new Vector3(_directionX, 0, 0);
        }

        protected override void Update()
        {
            if (SessionStats.instance.enemyPaused)
            {
                Stop();
                return;
            }
            Resume();

            Vector3 position = transform.position;
            // It turns back past either edge.
            if (Mathf.Abs(position.x) > _maxX)
            {
                _directionX = -Mathf.Sign(position.x);
            }

            // It sweeps once down, and makes up any push off _stopY.
            float directionX = position.y > _stopY + 0.1f ? 0 : _directionX;
            float directionY = Mathf.Clamp(_stopY - position.y, -1, 1);
            _rigidbody.velocity = new Vector2(directionX, directionY) * _moveSpeed * GetVelocityMultipler();
        }
    }
}
