/*
 * Holds the tunable balance values for player firing, gems, power-ups, enemy spawning, prices and
 * shuffle tables as a ScriptableObject asset. Every field is exposed through a property, and all
 * of those properties are read-only except the time-slow multiplier. An asset becomes globally
 * reachable through the static current only after Choose is called, so readers such as the
 * time-slow power-up depend on that call having run first.
 */
using UnityEngine;


namespace DorraVex
{
	/// <summary>
	/// 保存游戏数值平衡 ScriptableObject，方便配置
	/// </summary>
	public class Gameplay : ScriptableObject
	{
		[Header("Player")]
		[SerializeField]
		private int _baseBulletsPerSecond = 3;
		[SerializeField]
		private int _maxFireRateLevel = 197;
		[SerializeField]
		private float _minFireTimer = 0.05f; // Per Second
		[SerializeField]
		private float _baseFirePower = 1;
		[SerializeField]
		private float _additionalFirePowerPerLevel = 0.1f;
		[SerializeField]
		private float _bulletSpeed = 10f;

		[Header("Gems")]
		[SerializeField]
		private bool _gemsEnabled = true;
		[SerializeField]
		private float _baseGemSpeed = 1; // Per Second
		[SerializeField]
		private float _additionalGemSpeedPerLevel = 0.1f;
		[SerializeField]
		private float _defaultGemMultiplier = 1;
		[SerializeField]
		private float _defaultGemMultiplierTimer = 12; // Seconds
		[SerializeField]
		private float _gemMoveSpeed = -5f;
		/// <summary>
		/// The survival (4 s) and flash (3 s) defaults are independent fields; nothing here makes
		/// the flash time stay within the survival time.
		/// </summary>
		[SerializeField]
		private float _gemSurvivalTime = 4f;
		[SerializeField]
		private float _gemFlashTime = 3f;
		[SerializeField]
		private float _maxOfflinePayoutMinutes = 180f;
		[SerializeField]
		private float _baseGemsPerHour = 175; // Passive gained gems per hour

		[Header("PowerUp")]
		[SerializeField]
		private float _timeFrozenSpeedMultipler = 0.5f;
		
		[Header("Enemy")]
		[SerializeField]
		private bool _bossesEnabled = true;
		/// <summary>
		/// Min (2.5) and max (5) are separate fields, and nothing here keeps min at or below max
		/// when they are edited in the Inspector.
		/// </summary>
		[SerializeField]
		private float _minSpawnEnemyTime = 2.5f;
		[SerializeField]
		private float _maxSpawnEnemyTime = 5f;
		[SerializeField]
		private float _maxEnemyValueScale = 2.5f;
		[SerializeField]
		private float _minNumberOfEnemiesOnStart = 1f;
		[SerializeField]
		private float _maxNumberOfEnemiesOnStart = 2f;
		[SerializeField]
		private float _minNumberRise = 0.04f; // Max 20
		[SerializeField]
		private float _maxNumberRise = 0.08f; // Max 20
		/// <summary>
		/// These two are ints, but their properties below return float through an implicit
		/// conversion that is exact for such small values.
		/// </summary>
		[SerializeField]
		private int _maxValueOfMinNumber = 4;
		[SerializeField]
		private int _maxValueOfMaxNumber = 8;
		[SerializeField]
		private float _enemyPauseTimeOnPlayerDied = 2f; // Seconds
		[SerializeField]
		private int _topColorValue = 1000;
		/// <summary>
		/// Both arrays default to four entries, but nothing here ties their lengths together, so
		/// resizing one in the Inspector leaves the other as it is.
		/// </summary>
		[SerializeField]
		private float[] _enemySpeeds = new float[] { 9, 7, 5, 3 };
		[SerializeField]
		private float[] _enemyCanvasPositionY = new float[] { 0.6f, 0.5f, 0.44f, 0.4f };

		[Header("Price")]
		[SerializeField]
		private double _startPrice = 5;
		[SerializeField]
		private double _priceStartMultiplier = 1.2;
		[SerializeField]
		private double _priceEndMultiplier = 1.08;
		[SerializeField]
		private double _priceMultiplierDecline = 0.01;

		[Header("Shuffle")]
		[SerializeField]
		private int[] _enemySizeValues = new int[] { 1, 2, 3, 4 }; // For simplicity, let's say 1 -> 7.5 - 15, 2 -> 17.5 - 30, 3 -> 32.5 - 45, 4 -> 47.5 - 60
		/// <summary>
		/// Four default entries, like _enemySizeValues above; the default counts total 2 + 4 + 4 +
		/// 2 = 12.
		/// </summary>
		[SerializeField]
		private int[] _enemySizeCounts = new int[] { 2, 4, 4, 2 };

		[SerializeField]
		private float[] _enemyValueMultipliers = new float[] { 0.02f, 0.05f, 0.08f, 0.11f };
		/// <summary>
		/// Four default entries, like _enemyValueMultipliers; the counts total 10 + 4 + 2 + 1 = 17,
		/// with the largest count at the smallest multiplier.
		/// </summary>
		[SerializeField]
		private int[] _enemyValueMultiplierCounts = new int[] {10, 4, 2, 1};

		/// <summary>
		/// A compile-time constant, so unlike the serialized fields it cannot differ between
		/// assets.
		/// </summary>
		public const int MinBulletCount = 3; 

		/// <summary>
		/// Static, so it is shared by all readers; Choose overwrites it with whatever it is given,
		/// including null.
		/// </summary>
		public static Gameplay current { get; private set; }
		public static void Choose(Gameplay gameplay) { current = gameplay; }

		#region Public Properties
		public int baseBulletsPerSecond { get { return _baseBulletsPerSecond; } }
		public int maxFireRateLevel { get { return _maxFireRateLevel; } }
		public float minFireTimer{ get { return _minFireTimer; } }
		public float baseFirePower { get { return _baseFirePower; } }
		public float additionalFirePowerPerLevel { get { return _additionalFirePowerPerLevel; } }

		public float bulletSpeed { get { return _bulletSpeed; } }

		public bool gemsEnabled { get { return _gemsEnabled; } }
		public float baseGemSpeed { get { return _baseGemSpeed; } }
		public float additionalGemSpeedPerLevel { get { return _additionalGemSpeedPerLevel; } }
		public float defaultGemMultiplier { get { return _defaultGemMultiplier; } }
		public float defaultGemMultiplierTimer { get { return _defaultGemMultiplierTimer; } }
		public float gemMoveSpeed { get { return _gemMoveSpeed; } }
		public float gemSurvivalTime { get { return _gemSurvivalTime; } }
		public float gemFlashTime { get { return _gemFlashTime; } }
		public float maxOfflinePayoutMinutes { get { return _maxOfflinePayoutMinutes; } }
		public float baseGemsPerHour { get { return _baseGemsPerHour; } }

		/// <summary>
		/// The only property with a setter. A new value is written into the asset instance, and
		/// each time-slow power-up started afterwards reads it.
		/// </summary>
		public float timeFrozenSpeedMultipler { get { return _timeFrozenSpeedMultipler; } set { _timeFrozenSpeedMultipler = value; } }
		
		public bool bossesEnabled { get { return _bossesEnabled; } }
		public float minSpawnEnemyTime { get { return _minSpawnEnemyTime; } }
		public float maxSpawnEnemyTime { get { return _maxSpawnEnemyTime; } }
		public float maxEnemyValueScale { get { return _maxEnemyValueScale; } }
		public float minNumberOfEnemiesOnStart { get { return _minNumberOfEnemiesOnStart; } }
		public float maxNumberOfEnemiesOnStart { get { return _maxNumberOfEnemiesOnStart; } }
		public float minNumberRise { get { return _minNumberRise; } }
		public float maxNumberRise { get { return _maxNumberRise; } }
		public float maxValueOfMinNumber { get { return _maxValueOfMinNumber; } }
		public float maxValueOfMaxNumber { get { return _maxValueOfMaxNumber; } }
		public float enemyPauseTimeOnPlayerDied { get { return _enemyPauseTimeOnPlayerDied; } }
		public int topColorValue { get { return _topColorValue; } }
		/// <summary>
		/// Array properties return the stored arrays themselves, so writing into an element changes
		/// the data that every other reader sees.
		/// </summary>
		public float[] enemySpeeds { get { return _enemySpeeds; } }
		public float[] enemyCanvasPositionY { get { return _enemyCanvasPositionY; } }
		
		public double startPrice { get { return _startPrice; } }
		public double priceStartMultiplier { get { return _priceStartMultiplier; } }
		public double priceEndMultiplier { get { return _priceEndMultiplier; } }
		public double priceMultiplierDecline { get { return _priceMultiplierDecline; } }

		public int[] enemySizeValues { get { return _enemySizeValues; } }
		public int[] enemySizeCounts { get { return _enemySizeCounts; } }
		public float[] enemyValueMultipliers { get { return _enemyValueMultipliers; } }
		public int[] enemyValueMultiplierCounts { get { return _enemyValueMultiplierCounts; } }
		#endregion
	}
}
