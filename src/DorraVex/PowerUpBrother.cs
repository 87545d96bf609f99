/*
 * While the effect is active and the player's shooting component is enabled, fires a pair of extra
 * bullets each time the screen is touched and the current level's fire timer has run out.
 * StartEffect caches the player's touch handler, shooting component and fire point and sets the
 * session's brother flag; EndEffect clears that flag.
 */
using UnityEngine;

namespace DorraVex
{
	public class PowerUpBrother : PowerUp
	{
		private ScreenTouchHandler _screenTouchHandler;
		private PlayerShooting _playerShooting;
		private Transform _firePoint;		
		private float _nextFireTime;

		public override PowerUpType GetPowerUpType()
		{
			return PowerUpType.Brother;
		}

		public override void StartEffect(GameObject player)
		{
			base.StartEffect(player);

			_screenTouchHandler = player.GetComponent<ScreenTouchHandler>();
			_playerShooting = player.GetComponent<PlayerShooting>();
			_firePoint = player.GetComponent<PlayerCharacter>().firePoint;

			// Set to now so that a touch on the first Tick fires at once.
			_nextFireTime = Time.time;

			SessionStats.instance.brother = true;
		}

		public override void Tick()
		{
			base.Tick();

			// Spawn a seperate bullet every X seconds while screen is touched
			// Speilt bullet power = Main player power / 2 and the Y position offset is -20 and 20 from center point
			if (_playerShooting.enabled)
			{
				if ( _screenTouchHandler.isScreenTouched && _nextFireTime <= Time.time)
				{
					split();

					_nextFireTime = Time.time + SessionStats.instance.currentLevel.fireTimer;
				}
			}
		}

		public override void EndEffect(GameObject player)
		{
			SessionStats.instance.brother = false;
		}

		private void split()
		{
			// Half the level's fire power, truncated by the int cast below: a power of 3 gives
			// 1.5, then 1, and any power under 2 gives 0.
			float firePower = SessionStats.instance.currentLevel.firePower * 0.5f;

			GameObject bullet = Bullet.GetBullet();
			bullet.SetActive(true);
			bullet.GetComponent<Bullet>().Reset(_firePoint.position.x, _firePoint.position, (int)firePower, 20);

			GameObject bullet2 = Bullet.GetBullet();
			bullet2.SetActive(true);
			bullet2.GetComponent<Bullet>().Reset(_firePoint.position.x, _firePoint.position, (int)firePower, -20);
		}
	}
}
