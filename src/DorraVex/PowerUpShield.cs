/*
 * Makes the player invincible for the effect's duration and shows a shield spawned under the
 * player, which a tween spins endlessly. The shield's Blink starts disabled, and Tick enables it
 * for the last blinkingTime seconds. EndEffect clears the session flag and the invincibility, then
 * stops the tween and destroys the shield.
 */
using UnityEngine;

namespace DorraVex
{
	public class PowerUpShield : PowerUp
	{
		[SerializeField]
		private float blinkingTime = 3;

		[SerializeField]
		private float rotateDuration = 2;

		[SerializeField]
		private GameObject shieldPrefab;

		private GoTween _goTween;
		private GameObject _shield;
		private Blink _blink;
		private CharacterCollider _playerCollider;

		public override PowerUpType GetPowerUpType()
		{
			return PowerUpType.Shield;
		}

		public override void StartEffect(GameObject player)
		{
			base.StartEffect(player);

			_shield = Instantiate(shieldPrefab, player.transform);

			_blink = _shield.GetComponent<Blink>();
			if (_blink)
			{
				_blink.enabled = false;
			}

			_goTween = Go.to(_shield.transform, rotateDuration, new GoTweenConfig().localEulerAngles(new Vector3(0, 360f, 0), false).setIterations(-1, GoLoopType.RestartFromBeginning));
			_playerCollider = player.GetComponent<PlayerCharacter>().characterCollider;
			_playerCollider.invincible = true;

			SessionStats.instance.shield = true;
		}

		public override void Tick()
		{
			base.Tick();

			// Example: with a duration of 10 and blinkingTime of 3, blinking starts once 7 seconds
			// have passed; later Ticks enable it again without changing anything.
			if (_blink && _timeInEffect >= duration - blinkingTime)
			{
				_blink.enabled = true;
			}
		}

		public override void EndEffect(GameObject player)
		{
			SessionStats.instance.shield = false;

			_playerCollider.invincible = false;

			if (_goTween != null)
			{
				_goTween.destroy();
			}
			
			if (_shield != null)
			{
				Destroy(_shield);
			}
		}
	}
}
