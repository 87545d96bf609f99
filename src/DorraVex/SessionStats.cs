/*
 * Holds the state of one game session as a ScriptableObject reached through a static instance that
 * Init sets. That state includes total score, power-up flags, gem settings and the current
 * LevelStats asset. Score changes update both the session and the level totals and raise
 * onScoreChanged, and Tick forwards to the level.
 */
using System;
using UnityEngine;

namespace DorraVex
{
	public class SessionStats : ScriptableObject
	{
		[SerializeField] private LevelStats _currentLevel;

		[Header("General")]
		[SerializeField] private long _score;
		public string loadedCharacterId;
		public string loadedThemeId;
		public bool secondChanceUsed;

		[Header("Gem")]
		public float gemSpeed;
		public float gemMultiplier;
		public float gemMultiplierTimer;

		[Header("Enemy")]
		public bool enemyPaused;

		[Header("Power Up")]
		public bool brother;
		public bool fist;
		public bool timeSlow;
		public bool shield;

		public static SessionStats instance { get; private set; }

		public static event Action<long> onScoreChanged;

		/// <summary>
		/// The instance is assigned even when it is null, so an earlier session is not kept after a
		/// failed Init.
		/// </summary>
		public static void Init(SessionStats session)
		{
			instance = session;
			if (session == null)
			{
				Debug.LogError("SessionStats is null!");
				return;
			}

			instance.loadedThemeId = null;
			instance.loadedCharacterId = null;
		}

		public LevelStats currentLevel => _currentLevel;

		public long GetScore()
		{
			return _score;
		}

		public void IncreaseScore(long incease)
		{
			_score += incease;
			// The same amount goes to the current level's score, so the level and session totals
			// grow together. This needs _currentLevel to be assigned.
			_currentLevel.scoreInLevel += incease;

			onScoreChanged?.Invoke(_score);
		}

		public void ResetScore()
		{
			_score = 0;
			onScoreChanged?.Invoke(_score);
		}

		public void ResetForNewGame(Gameplay gameplay)
		{
			// Goes through ResetScore so listeners see 0.
			ResetScore();
			secondChanceUsed = false;
			enemyPaused = false;
			brother = false;
			shield = false;
			fist = false;
			timeSlow = false;

			// Gem speed grows linearly with the income gem level: base 2, level 3 and 0.5 per
			// level give 3.5.
			gemSpeed = gameplay.baseGemSpeed + (IncomeProfile.instance.gemLevel * gameplay.additionalGemSpeedPerLevel);
			gemMultiplier = gameplay.defaultGemMultiplier;
			gemMultiplierTimer = gameplay.defaultGemMultiplierTimer;
		}

		public bool IsSecondChanceAvailable()
		{
			return !secondChanceUsed;
		}

		public bool IsLevelOngoing()
		{
			// A level counts as ongoing until a result other than Unknown is stored;
			// LevelStats.ResetForNewLevel sets it back to Unknown.
			return _currentLevel.GetLevelResult() == LevelResult.Unknown;
		}

		public void Tick()
		{
			_currentLevel.Tick();
		}
	}
}
