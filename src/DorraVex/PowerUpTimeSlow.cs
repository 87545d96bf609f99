/*
 * Slows enemies for the effect's duration by attaching a speed debuff through BuffHelper, and runs
 * a timed audio handler alongside. StartEffect sets the timeSlow flag, starts the audio and keeps
 * the returned buff info; EndEffect uses that info to detach the same debuff, then stops the
 * audio.
 */
using UnityEngine;

namespace DorraVex
{
	public class PowerUpTimeSlow : PowerUp
	{
		[SerializeField]
		private GameObject _slowDownVfxPrefab;
		public TimeSlowAudioHandler _audioHandler;
		
		private EnemiesBuffInfo _buffInfo;
		
		public override PowerUpType GetPowerUpType()
		{
			return PowerUpType.TimeSlow;
		}

		public override void StartEffect(GameObject player)
		{
			base.StartEffect(player);
			SessionStats.instance.timeSlow = true;

			_audioHandler.Start(duration);

			// The multiplier is read from Gameplay.current, so Gameplay.Choose must have run
			// before this effect starts.
			EnemySpeedDebuffParameter parameter = new EnemySpeedDebuffParameter
			{
				multipler = Gameplay.current.timeFrozenSpeedMultipler,
				duration = duration,
				runTime = 0,
				updateSelf = false,
				vfxPrefab = _slowDownVfxPrefab

			};

			_buffInfo = UnitySingleton<BuffHelper>.instance.AttachToEnemies<EnemySpeedDebuff>(parameter, true);
		}
		
		public override void Tick()
		{
			base.Tick();

			_audioHandler.Tick();
		}

		public override void EndEffect(GameObject player)
		{
			SessionStats.instance.timeSlow = false;

			UnitySingleton<BuffHelper>.instance.DetachFromEnemies<EnemySpeedDebuff>(_buffInfo);

			_audioHandler.Stop();
		}
	}
}
