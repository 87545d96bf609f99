/*
 * Pops the settings content in and out by scaling it. In resets the content to zero scale, tweens
 * it to full size and runs the base in step alongside it. Out shrinks the content first and starts
 * the base out step only once the shrink completes, so the base transition always follows the
 * shrink.
 */
using UnityEngine;

namespace DorraVex
{
    public class SettingAnimationController : CanvasGroupAnimationController
    {
        [SerializeField] private RectTransform _contentPanel;

        protected override void OnInStart()
        {
            // Scale is reset on every In, so the pop plays even if the last Out was cut short.
            _contentPanel.localScale = Vector3.zero;
            Go.to(_contentPanel, _duration, new GoTweenConfig().scale(Vector3.one, false).setEaseType(_easeType));
            base.OnInStart();
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            Go.to(_contentPanel, _duration, new GoTweenConfig().scale(Vector3.zero, false).setEaseType(_easeType).onComplete((onComplete) =>
            {
                // Deferring the base call means the base out step waits the full _duration before
                // it starts.
                base.OnOutStart(nextPanel);
            }));
        }
    }
}
