/*
 * Fades the CanvasGroup's alpha from 0 to 1 on In and to 0 on Out over _duration. Completion is
 * routed through the base finish hooks, so a finished Out deactivates the object and can start the
 * next panel.
 */
using UnityEngine;

namespace DorraVex
{
    public class CanvasGroupAnimationController : BaseAnimationController
    {
        private CanvasGroup _canvasGroup;

        protected override void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        protected override void OnInStart()
        {
            // Without a CanvasGroup, only the in-finish callback fires, so listeners still see
            // completion.
            if (_canvasGroup == null)
            {
                if (inFinishAction != null) inFinishAction.Invoke();
                return;
            }

            // Starting from 0 makes every In play the full fade whatever alpha was left before.
            _canvasGroup.alpha = 0;

            Go.to(_canvasGroup, _duration, new GoTweenConfig()
                .floatProp("alpha", 1, false)
                .onComplete(onComplete =>
                {
                    OnInFinish();
                }));
        }

        protected override void OnOutStart(GameObject nextPanel)
        {
            // Here only outFinishAction fires; the object stays active and nextPanel is not
            // started.
            if (_canvasGroup == null)
            {
                if (outFinishAction != null) outFinishAction.Invoke();
                return;
            }

            Go.to(_canvasGroup, _duration, new GoTweenConfig()
                .floatProp("alpha", 0, false)
                .onComplete(onComplete =>
                {
                    OnOutFinish(nextPanel);
                }));
        }
    }
}
