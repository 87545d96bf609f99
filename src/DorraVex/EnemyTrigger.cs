using UnityEngine;

namespace DorraVex
{
    /// <summary>
    /// Sits on the collider of a pet's fire or of a stick and passes each enemy entering it to the
    /// FireGun or Stick above it.
    /// </summary>
    public class EnemyTrigger : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // The hit collider can sit on a child of the enemy.
            EnemyController enemy = collision.GetComponentInParent<EnemyController>();
            if (enemy == null)
            {
                return;
            }

            FireGun fireGun = GetComponentInParent<FireGun>();
            if (fireGun != null)
            {
                fireGun.OnEnemyTriggerEnter(enemy);
            }
            else
            {
                GetComponentInParent<Stick>().OnEnemyTriggerEnter(enemy);
            }
        }
    }
}
