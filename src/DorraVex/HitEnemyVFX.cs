/*
 * Pooled hit effect that returns itself to a static shared pool after lifeTime seconds. Reset must
 * run before GetVFX or ReturnVFX, since the pool starts null; each Reset clears the old pool and
 * starts an empty one.
 */
using Fancy;
using UnityEngine;

namespace DorraVex
{
    public class HitEnemyVFX : MonoBehaviour
    {
        private static SimpleGameObjectPool s_pool;

        [SerializeField] private float lifeTime = 2f;

        private void OnEnable()
        {
            // The string names this class's private Destroy method, not Object.Destroy.
            // CancelInvoke on disable drops a pending return when the effect is disabled early.
            Invoke("Destroy", lifeTime);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void Destroy()
        {
            ReturnVFX(this.gameObject);
        }

        public static void Reset(GameObject hitVFXPrefab)
        {
            if (s_pool != null) {
                s_pool.Clear();
            }        

            s_pool = new SimpleGameObjectPool(hitVFXPrefab, 0);
        }

        public static GameObject GetVFX()
        {
            return s_pool.GetPooledObject();
        }

        public static void ReturnVFX(GameObject hitVFX)
        {
            s_pool.ReturnObjectToPool(hitVFX);
        }
    }
}
