/*
 * Spawns one power-up item at a given position, with its type drawn from a ShuffleQueue. The queue
 * holds the gems type plus each type whose session flag shows it inactive. Awake indexes the
 * prefabs by the type each reports. Spawned items are tracked until they are picked up (reported
 * through the static PowerUp.onPowerUpStarted event), expire through their LifeControl, or are
 * destroyed together by CleanUp.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DorraVex
{
	public class PowerUpItemSpawner : MonoBehaviour
	{
		private List<GameObject> _spawnedItems = new List<GameObject>();
		private ShuffleQueue<int> _shuffleTypes = new ShuffleQueue<int>();
		public PowerUp[] powerUpPrefabs;
		private Dictionary<int, PowerUp> _prefabMap;

		public void CleanUp()
		{
			for (int i = 0; i < _spawnedItems.Count; i++)
			{
				Destroy(_spawnedItems[i]);
			}

			_spawnedItems.Clear();
		}

		public void TrySpawnPowerUp(Vector3 position)
		{
			// Rebuilt on every call, so eligibility follows the session flags at this moment.
			_shuffleTypes.Clear();

			_shuffleTypes.Add((int)PowerUp.PowerUpType.Gems, 1);

			if (!SessionStats.instance.brother)
			{
				_shuffleTypes.Add((int)PowerUp.PowerUpType.Brother, 1);
			}

			if (!SessionStats.instance.fist)
			{
				_shuffleTypes.Add((int)PowerUp.PowerUpType.Fist, 1);
			}

			if (!SessionStats.instance.timeSlow)
			{
				_shuffleTypes.Add((int)PowerUp.PowerUpType.TimeSlow, 1);
			}

			if (!SessionStats.instance.shield)
			{
				_shuffleTypes.Add((int)PowerUp.PowerUpType.Shield, 1);
			}

			if (_shuffleTypes.Count > 0)
			{
				int shuffleType = _shuffleTypes.GetNext();

				// Check if map contains the selected powerup type
				if (_prefabMap.ContainsKey(shuffleType))
				{
					PowerUp powerUpPrefab = _prefabMap[shuffleType];

					SpawnPowerUp(position, powerUpPrefab);
				}
				else
				{
					Debug.LogError("PowerUp prefab map does not contain type key: " + shuffleType);
				}
			}
		}

		private void SpawnPowerUp(Vector3 position, PowerUp powerUpPrefab)
		{
			PowerUp powerUpItem = Instantiate(powerUpPrefab, position, Quaternion.identity);
			_spawnedItems.Add(powerUpItem.gameObject);

			// Items without a LifeControl never expire by themselves; they leave the list only on
			// pickup or through CleanUp.
			LifeControl lifeControl = powerUpItem.GetComponent<LifeControl>();
			if (lifeControl)
			{
				lifeControl.SetOnLifeEndHandler(OnItemLifeEnded);
				lifeControl.Reset();
			}

		}

		private void OnPowerUpStarted(PowerUp powerUp)
		{
			RemoveSpawnedItem(powerUp.gameObject, false); // No need to destroy object, power up scripts is already doing it
		}

		private void OnItemLifeEnded(LifeControl lifeControl)
		{
			RemoveSpawnedItem(lifeControl.gameObject, true); // must destroy object here
		}

		/// <summary>
		/// Does nothing for an item that is not tracked, such as one already removed.
		/// </summary>
		private void RemoveSpawnedItem(GameObject item, bool destroyObject)
		{
			if (_spawnedItems.Contains(item))
			{
				_spawnedItems.Remove(item);

				if (destroyObject)
				{
					Destroy(item);
				}
			}
		}

		void Awake()
		{
			BuildPrefabMap();

			// The event is static, so the handler is removed again in OnDestroy; otherwise the
			// event would keep calling a destroyed spawner.
			PowerUp.onPowerUpStarted += OnPowerUpStarted;
		}

		void OnDestroy()
		{
			PowerUp.onPowerUpStarted -= OnPowerUpStarted;
		}


		/// <summary>
		/// Builds the prefab map. So we can get reference when needed
		/// </summary>
		private void BuildPrefabMap()
		{
			_prefabMap = new Dictionary<int, PowerUp>(powerUpPrefabs.Length);

			for (int i = 0; i < powerUpPrefabs.Length; i++)
			{
				PowerUp.PowerUpType type = powerUpPrefabs[i].GetPowerUpType();
				int intType = (int)type;

				// With duplicate types, the first prefab wins and later ones only log an error.
				if (!_prefabMap.ContainsKey(intType))
				{
					_prefabMap.Add(intType, powerUpPrefabs[i]);
				}
				else
				{
					Debug.LogError("PowerUp type already exists! " + type);
				}
			}
		}
	}
}
