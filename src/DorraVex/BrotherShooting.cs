/*
 * Shoots at half the current level's fire rate and fire power. Its Awake replaces the base one and
 * only caches the session's current level, and the touch handler is supplied through
 * SetScreenTouchHandler.
 */
using UnityEngine;

namespace DorraVex
{
	public class BrotherShooting : PlayerShooting
	{
		protected override float bulletsPerSecond
		{
			get
			{
				return _currentLevel.bulletsPerSecond * 0.5f;
			}
		}

		protected override float firePower
		{
			get
			{
				return _currentLevel.firePower * 0.5f;
			}
		}

		protected override void Awake()
		{
			_currentLevel = SessionStats.instance.currentLevel;
		}

		public void SetScreenTouchHandler(ScreenTouchHandler screenTouchHandler)
		{
			_screenTouch = screenTouchHandler;
		}
	}
}
