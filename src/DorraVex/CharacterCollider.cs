/*
 * Handles the player character's 2D trigger contacts and sends each one by the other object's
 * layer. Gem layers collect the gem, Enemy and Laser layers damage the player through the assigned
 * PlayerHealth, and PowerUp layers go to the assigned PlayerAbilities. health and playerAbilities
 * are hidden from the Inspector because PlayerCharacter fills them in after it instantiates the
 * character prefab.
 */
using UnityEngine;

namespace DorraVex
{
    public class CharacterCollider : MonoBehaviour
    {
        [SerializeField]
        public Transform firePoint;

        [SerializeField]
        private Collider2D _collider;

        [SerializeField]
        private ParticleSystem _flash;

        [HideInInspector]
        public PlayerHealth health;

        [HideInInspector]
        public PlayerAbilities playerAbilities;

        /// <summary>
        /// While true, enemy and laser contacts do no damage; PlayerController sets it during the
        /// post-continue grace period.
        /// </summary>
        public bool invincible = false;

        public void SetColliderEnabled(bool enabled)
        {
            _collider.enabled = enabled;
        }

        public ParticleSystem flashParticles { get { return _flash; } }

        void Start()
        {
            // Forced on at start, so contacts arrive through OnTriggerEnter2D and never as
            // physical collisions.
            _collider.isTrigger = true;
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            var layer = collision.gameObject.layer;
            if (layer == Layers.Gem)
            {
                HitGem(collision.GetComponent<Gem>());
            }
            else if (layer == Layers.Enemy || layer == Layers.Laser)
            {
                // Lasers are matched with GetComponentInParent, so a laser child of an enemy
                // resolves to that enemy's controller.
                HitEnemy(collision.GetComponentInParent<EnemyController>());
            }
            else if (layer == Layers.PowerUp)
            {
                HitPowerUp(collision.GetComponent<PowerUp>());
            }
        }

        private void HitEnemy(EnemyController enemy)
        {
            if (invincible) return;
            // Contacts are ignored for a missing controller or an enemy whose currentValue has
            // already dropped to zero or below.
            if (enemy == null || enemy.value.currentValue <= 0) return;
            health.HitEnemy();
        }

        private void HitGem(Gem gem)
        {
            gem.DoCollectedByPlayer();
        }

        private void HitPowerUp(PowerUp powerUp)
        {
            if (playerAbilities)
            {
                // Skipped when no PlayerAbilities was assigned; the pickup then stays where it is.
                playerAbilities.UsePowerUp(powerUp);
            }
        }
    }
}
