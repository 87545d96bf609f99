/*
 * Flips a set of renderers between shown and hidden every _blinkTime seconds while enabled;
 * enabling restarts from shown, and disabling leaves them shown.
 */
using UnityEngine;

namespace DorraVex
{
	public class Blink : MonoBehaviour
	{
		[SerializeField]
		private float _blinkTime = 0.2f;
		[SerializeField]
		private Renderer[] _renderers;

		private bool _visible;
		private float _nextBlinkTime;

		private void SetRenderersVisible(bool visible)
		{
			foreach (Renderer renderer in _renderers)
			{
				renderer.enabled = visible;
			}

			_visible = visible;
		}

		private void ScheduleNextBlink()
		{
			_nextBlinkTime = Time.time + _blinkTime;
		}

		private void OnEnable()
		{
			SetRenderersVisible(true);
			ScheduleNextBlink();
		}

		void OnDisable()
		{
			SetRenderersVisible(true); // Show by default
		}

		private void Update()
		{
			// Example: a flip at time 5.0 with a blink time of 0.2 schedules the next flip for
			// after 5.2.
			if (Time.time > _nextBlinkTime)
			{
				SetRenderersVisible(!_visible);
				ScheduleNextBlink();
			}
		}
	}
}
