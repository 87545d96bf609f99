/*
 * A death effect that returns itself to one shared pool lifeTime seconds after each enabling;
 * Reset clears any earlier pool and builds a fresh one from the given prefab, and GetDieVFX takes
 * instances from it.
 */
using Fancy;
using UnityEngine;

namespace DorraVex
{
    public class EnemyDieVFX : MonoBehaviour
    {
        private static SimpleGameObjectPool s_pool;

        [SerializeField] private float lifeTime = 2f;

        private void OnEnable()
        {
            Invoke("Destroy", lifeTime);
        }

        /// <summary>
        /// Cancelling drops the pending return, so an instance reused from the pool gets its full
        /// lifeTime again.
        /// </summary>
        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Destroy()
        {
            s_pool.ReturnObjectToPool(this.gameObject);
        }

        /// <summary>
        /// This must run before GetDieVFX, or s_pool is null.
        /// </summary>
        public static void Reset(GameObject dieVFXPrefab)
        {
            if (s_pool != null)
            {
                s_pool.Clear();
            }

            s_pool = new SimpleGameObjectPool(dieVFXPrefab, 0);
        }

        public static GameObject GetDieVFX()
        {
            return s_pool.GetPooledObject();
        }
    }
}
