/*
 * Gives dropped items a sideways launch and settles them on the floor. Every instance draws its
 * horizontal speed from one static shuffle queue holding -2, 2, -3 and 3, so four successive drops
 * use each speed once in random order. Each hit on the wall named "Bottom" divides the velocity by
 * three until the vertical speed is at most _sleepSpeedY, and then the body is put to sleep.
 */
using UnityEngine;

namespace DorraVex
{
    public class DroppableBehaviour : MonoBehaviour
    {
        [SerializeField]
        private float _sleepSpeedY = 0.5f;

        [SerializeField]
        private Rigidbody2D _rigidbody;

        private static ShuffleQueue<float> _speedXShuffleQueue;

        public void Reset(Vector3 position)
        {
            _rigidbody.position = position;
            transform.position = position;

            _rigidbody.WakeUp();

            var speedX = _speedXShuffleQueue.GetNext();
            //velocity need to use rigidbody
            _rigidbody.velocity = new Vector2(speedX, 0);
        }

        private void Awake()
        {
            InitSpeedXShuffleQueue();
        }

        private void Start()
        {

        }

        private void OnHitBottomWall()
        { 
            if (_rigidbody.IsSleeping())
            {
                return;
            }

            _rigidbody.velocity /= 3f;
            // With the default 0.5, a vertical speed of 3 becomes 1 after one hit and about 0.33
            // after the next, which sleeps.
            if (Mathf.Abs(_rigidbody.velocity.y) <= _sleepSpeedY)
            { 
                _rigidbody.Sleep();
            }
        }

        private void OnCollisionEnter2D(Collision2D collision) {
            if (collision.collider.gameObject.layer == Layers.Wall) {
                if (collision.collider.gameObject.name == "Bottom") {
                    OnHitBottomWall(); 
                }
            }
        }

        //some static things

        private static void InitSpeedXShuffleQueue()
        {
            if (_speedXShuffleQueue != null)
            {
                return;
            }

            _speedXShuffleQueue = new ShuffleQueue<float>();
            for (int i = 2; i < 4; i++)
            {
                _speedXShuffleQueue.Add(-i); 
                _speedXShuffleQueue.Add(i);
            }
        }
    }
}
