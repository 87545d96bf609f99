/*
 * Grants gems at once: starting the effect asks the GemSpawner singleton, if one exists, to spawn
 * power-up gems at this item's position. Ending the effect does nothing.
 */
using UnityEngine;

namespace DorraVex
{
	public class PowerUpGems : PowerUp
	{

		public override PowerUpType GetPowerUpType()
		{
			return PowerUpType.Gems;
		}

		public override void StartEffect(GameObject player)
		{
			base.StartEffect(player);

			GemSpawner gemSpawner = UnitySingleton<GemSpawner>.instance;
			
			if (gemSpawner != null)
			{
				gemSpawner.SpawnPowerUpGems(transform.position, true);
			}
		}

		public override void EndEffect(GameObject player)
		{
		}
	}
}
